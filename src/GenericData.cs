/*
 * Draws a random float between two bounds and rounds it to the given number of decimals.
 */
using UnityEngine;

namespace Data
{
    public static class GenericData
    {
        public static float alteredFloatFactor2(float _min, float _max, int _decimals)
        {
            return (float)System.Math.Round(Random.Range(_min, _max), _decimals);
        }
    }
}
