/*
 * Groups one PvP level's settings as a value type: the wind range as doubles, the target distance,
 * speeds and fee.
 */
using UnityEngine;

public struct PvpLevelConfig
{
    public int id;
    public string name;
    public int JianbaMode;
    public int HandSpeed;
    public int BreathSpeed;
    public int MoveSpeed;
    public int Level;
    public int Fee;
    public double WindMin;
    public double WindMax;
    public double JianBaDistance;
}
