/*
 * Reports whether the game runs as a trial, read directly from the platform's Guide.IsTrialMode.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

internal class TrialMode {
	public static bool IsTrial(){
		return Guide.IsTrialMode;
	}
}
