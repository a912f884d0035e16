/*
 * Serializable animation that stores start and end 2D positions.
 */
using UnityEngine;
using System;

[Serializable]
public class MovePositionAnimation : BaseAnimation{
    public Vector2 start;
    public Vector2 end;
}
