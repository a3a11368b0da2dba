/*
 * Armored moon snail view that reuses the moon snail view unchanged.
 */
using UnityEngine;

public class MoonSnailArmored : MoonSnail
{
}
