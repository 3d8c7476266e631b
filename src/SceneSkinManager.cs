/*
 * Declares two enums: three scene skins and two obstacle colour kinds.
 */
using UnityEngine;





public enum SceneSkinType
{
    Default,
    Sky,
    Candy,
}





public enum SceneSkinColorType
{
    StaticObstacle,
    DynamicObstacle,
}
