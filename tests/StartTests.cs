/*
 * Plays the intro, presses Space and checks that the menu is reached through the loading scene
 * with no exception logged, by collecting the engine's output lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheIntroLeavesForTheMenuThroughTheLoadingScene()
	{
		Kit.Fresh();
		List<string> shown = new List<string>();
		Engine.Output = shown.Add;
		try {
			Host.Start("intro");
			Engine.Run(1f);
			Host.Key(KeyCode.Space);
			Engine.Run(2f);
		} finally {
			// Restored in finally so that output goes back to the console even when the run
			// throws.
			Engine.Output = Console.WriteLine;
		}
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal(new[] { "scene intro", "scene loading", "scene menu" }, shown.FindAll(s => s.StartsWith("scene ")));
		Assert.Empty(shown.FindAll(s => s.StartsWith("log: exception")));
	}
}
