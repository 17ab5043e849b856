using UnityEngine;

namespace GameSoundsName
{
    /// <summary>
    /// Names of the animal cries in Resources/Sounds/SE, drawn at random by BGMPlayer.
    /// </summary>
    public static class ANIMALS
    {
        private static readonly string[] CATS = new[] { "cat_01", "cat_02", "cat_03" };
        private static readonly string[] OTHERS = new[] { "dog_01", "bird_01", "sheep_01" };

        /// <summary>
        /// A random cat cry.
        /// </summary>
        public static string GetCat()
        {
            return CATS[Random.Range(0, CATS.Length)];
        }

        /// <summary>
        /// A random cry of an animal other than a cat.
        /// </summary>
        public static string GetOther()
        {
            return OTHERS[Random.Range(0, OTHERS.Length)];
        }
    }
}
