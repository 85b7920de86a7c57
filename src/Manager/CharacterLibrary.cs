using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Manager
{
    /// <summary>
    /// The storage for the character objects.
    /// </summary>
    public class CharacterLibrary : Singleton<CharacterLibrary>
    {
        /// <summary>
        /// Array of characters.
        /// </summary>
        public Character[] characters;

        /// <summary>
        /// Current character.
        /// </summary>
        [HideInInspector]
        public Character currentCharacter;

        /// <summary>
        /// Index of the current character.
        /// </summary>
        /// <value></value>
        public int currentIndex { get; private set; }

        /// <summary>
        /// Indicates this library is initialized and ready to use.
        /// </summary>
        /// <returns>True if library is ready; False otherwise.</returns>
        public bool isReady { get; private set; }

        /// <summary>
        /// Same key as CharacterManager.characterSelected; both have to change together.
        /// </summary>
        private const string characterSelected = "CHARACTER_SELECTED";

        private void Start()
        {
            currentIndex = 0;
            if (PlayerPrefsManager.instance != null)
            {
                // A saved index outside the array throws on the next line.
                currentIndex = PlayerPrefsManager.instance.GetInt(characterSelected, 0);
            }

            // An empty characters array throws here.
            currentCharacter = characters[currentIndex];
        }

        /// <summary>
        /// Get the current character.
        /// </summary>
        /// <returns>The current character.</returns>
        public Character GetCharacter()
        {
            return currentCharacter;
        }

        /// <summary>
        /// Get the number of character.
        /// </summary>
        /// <returns>Size of character array.</returns>
        public int Count()
        {
            return characters.Length;
        }

        /// <summary>
        /// Go to next character.
        /// </summary>
        public void NextCharacter()
        {
            // Cycles round, so the last character is followed by the first.
            currentIndex++;
            if (currentIndex >= characters.Length)
            {
                currentIndex = 0;
            }

            currentCharacter = characters[currentIndex];
        }

        /// <summary>
        /// Back to previous character.
        /// </summary>
        public void PrevCharacter()
        {
            currentIndex--;
            if (currentIndex < 0)
            {
                currentIndex = characters.Length - 1;
            }

            currentCharacter = characters[currentIndex];
        }

        /// <summary>
        /// Indicates this is the first character.
        /// </summary>
        /// <returns></returns>
        public bool IsFirstCharacter()
        {
            return currentIndex == 0;
        }

        /// <summary>
        /// Indicates this is the last character.
        /// </summary>
        /// <returns></returns>
        public bool IsLastCharacter()
        {
            return currentIndex == characters.Length - 1;
        }
    }
} 
