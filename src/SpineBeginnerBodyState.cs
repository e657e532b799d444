/*
 * Declares three body states: idle, running and jumping.
 */
using UnityEngine;

public enum SpineBeginnerBodyState { Idle, Running, Jumping }
