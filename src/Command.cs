/// <summary>
/// Abstract input command that holds the GameHandler its subclasses act on through Execute and
/// Undo.
/// </summary>
public abstract class Command
{
	protected GameHandler gameHandler;

	public abstract void Execute();

	public abstract void Undo();

	public Command(GameHandler gameHandler){
		this.gameHandler = gameHandler;
	}
}
