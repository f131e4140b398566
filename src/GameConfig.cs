/*
 * Shared compile-time constants read by name: a 640 by 480 screen, a 0 to 100 value range and
 * other fixed values.
 */
using System;

class GameConfig
{
	public const string Version = "Ver. 0.10";
	public const int MinValue = 0;
	public const int MaxValue = 100;
	public const int ScreenWidth = 640;
	public const int ScreenHeight = 480;
	public const string LogFileName = "_WG_Debug.log";
	public const int Margin = 20;
	public const float GroundLevel = 432f;
}
