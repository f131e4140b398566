/*
 * Replaces GameHost's shared Random with one built from the given seed.
 */
using System;

/// <summary>
/// WGで使われる乱数処理
/// </summary>
class RandomSeeder
{
    public static void SeedRandom(uint seed)
    {
        GameHost.randomSource = new Random((int)seed);
    }
}
