/*
 * Enemy adds no members; all its behaviour is inherited from Role.
 */
using UnityEngine;

public class Enemy : Role
{
}
