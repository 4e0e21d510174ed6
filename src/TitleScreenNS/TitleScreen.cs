/*
 * Writes the title text on start, and once TextFinished has been called, a left click loads the
 * scene named MainScene.
 */
using Effects;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TitleScreenNS
{
    public class TitleScreen : MonoBehaviour
    {
        public TypeWriter titleText;

        private bool _textFinished;

        private void Start()
        {
            titleText.StartWriting();
        }

        public void TextFinished()
        {
            _textFinished = true;
        }

        private void Update()
        {
            if (_textFinished && Input.GetMouseButtonDown(0))
            {
                // This is Unity's SceneManager from UnityEngine.SceneManagement, not the game's
                // own class of that name.
                SceneManager.LoadScene("MainScene");
            }
        }
    }
}
