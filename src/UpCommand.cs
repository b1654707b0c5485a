/*
 * Up command whose Execute forwards to the shared GameHandler's Action and whose Undo does
 * nothing.
 */
using System;

public class UpCommand : Command
{
	public UpCommand(GameHandler gameHandler) : base(gameHandler){}

	public override void Execute()
	{
		this.gameHandler.Action();
	}

	public override void Undo()
	{
	}
}
