/*
 * Base for windows opened through ViewDelegate. Callers pass display values with SetArgs,
 * subclasses read Args and set themselves up in Init, which Start calls, and they can play
 * animator states by name.
 */
using UnityEngine;

public abstract class UIView : MonoBehaviour
{
	[SerializeField]
	private Animator animator;

	public object[] Args
	{
		get;
		private set;
	}

	private void Start()
	{
		this.Init();
	}

	protected virtual void Init()
	{
	}

	/// <summary>
	/// Keeps the caller's array as given.
	/// </summary>
	public void SetArgs(params object[] args)
	{
		this.Args = args;
	}

	protected void PlayAnimation(string stateName)
	{
		this.animator.Play(stateName);
	}
}
