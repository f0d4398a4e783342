/*
 * Spotter timings in seconds: how long it takes to spot the player, and the range that pause
 * lengths between moves are drawn from.
 */
using System;

[Serializable]
public class SpotterConfig
{
    public float SpotTime;
    public float MinTimeBeforeMove;
    public float MaxTimeBeforeMove;
}
