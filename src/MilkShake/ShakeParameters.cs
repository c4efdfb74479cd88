/*
 * A serializable set of camera-shake settings implementing IShakeParameters. Each interface
 * property reads and writes its matching public field directly, so values set in the inspector and
 * values set through the interface use the same storage. The defaults are: strength 0.1, roughness
 * 10, fade in and fade out 0.4 each, position influence on all three axes, and rotation influence
 * on X only.
 */
using System;

using UnityEngine;

namespace MilkShake
{
    [System.Serializable]
    public class ShakeParameters : IShakeParameters
    {
        #region Properties
        [Header("Shake Type")]
        [SerializeField]
        public ShakeType shakeType;

        [Header("Shake Strength")]
        [SerializeField]
        public float strength = .1f;
        [SerializeField]
        public float roughness = 10;

        [Header("Fade")]
        [SerializeField]
        public float fadeIn = .4f;
        [SerializeField]
        public float fadeOut = .4f;

        [Header("Shake Influence")]
        [SerializeField]
        public Vector3 positionInfluence = Vector3.one;
        /// <summary>
        /// Default (1, 0, 0): only the X rotation component is weighted, while position is weighted
        /// on all three axes.
        /// </summary>
        [SerializeField]
        public Vector3 rotationInfluence = new Vector3(1, 0, 0);
        #endregion

        #region IShakeParameters
        /// <summary>
        /// Like the other properties below, this does no validation, so any value given is stored
        /// as it is.
        /// </summary>
        public ShakeType ShakeType
        {
            get
            {
                return shakeType;
            }

            set
            {
                shakeType = value;
            }
        }

        public float Strength
        {
            get
            {
                return strength;
            }

            set
            {
                strength = value;
            }
        }

        public float Roughness
        {
            get
            {
                return roughness;
            }

            set
            {
                roughness = value;
            }
        }

        public float FadeIn
        {
            get
            {
                return fadeIn;
            }

            set
            {
                fadeIn = value;
            }
        }

        public float FadeOut
        {
            get
            {
                return fadeOut;
            }

            set
            {
                fadeOut = value;
            }
        }

        public Vector3 PositionInfluence
        {
            get
            {
                return positionInfluence;
            }

            set
            {
                positionInfluence = value;
            }
        }

        public Vector3 RotationInfluence
        {
            get
            {
                return rotationInfluence;
            }

            set
            {
                rotationInfluence = value;
            }
        }
        #endregion
    }
}
