/*
 * Holds one mutable float in a class instance so that several objects can share and change it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

internal class FloatHolder {
	public float Value;

	public FloatHolder(float value) {
		Value = value;
	}
}
