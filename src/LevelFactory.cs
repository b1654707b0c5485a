/*
 * Returns the level's finish behaviour by taking, from the object tagged levelBehaviour, the
 * component type that matches the Level value; a level without a case yields null.
 */
using UnityEngine;

public static class LevelFactory
{
	public static IFinish GetFinish(Level level){
		IFinish finish = null;

		switch (level) {
		case Level.Construction:
			finish = FindLevelBehaviour().GetComponent<Construction>();	
			break;
		case Level.Sawmill:
			finish = FindLevelBehaviour().GetComponent<Sawmill>();	
			break;
		case Level.Autodump:
			finish = FindLevelBehaviour().GetComponent<Autodump>();	
			break;
		case Level.Backstreet:
			finish = FindLevelBehaviour().GetComponent<Backstreet>();	
			break;
		case Level.Gym:
			finish = FindLevelBehaviour().GetComponent<Gym>();	
			break;
		case Level.Lake:
			finish = FindLevelBehaviour().GetComponent<Lake>();	
			break;
		default:
			break;
		}

		return finish;
	}

	private static GameObject FindLevelBehaviour(){
		// The search runs again on every call, so the result follows whichever level object is
		// loaded at that moment.
		return GameObject.FindGameObjectWithTag ("levelBehaviour");
	}
}
