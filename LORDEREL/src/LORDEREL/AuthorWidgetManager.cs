/*
 * Shows one author panel at a time from the children of a container, starting on a random one, and
 * lets the player step through them with an input axis or with the public NextAuthor and PreAuthor
 * methods. Each step sets the shared _currentIndex, briefly tints the matching arrow image, and
 * calls OpenPage, which activates only the child at that index. Text links on the panels go
 * through OnSelectLink to a fixed external page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pearl;
using Pearl.UI;

namespace LORDEREL
{
    public class AuthorWidgetManager : MonoBehaviour
    {
        [SerializeField]
        Transform authorsContainers;
        [SerializeField]
        AxisUtility axisUtility;
        [SerializeField]
        float deltaTime = 0.2f;
        [SerializeField]
        float deltaTimeForSelection = 0.3f;

        [Header("Buttons")]
        [SerializeField]
        Color colorSelect;
        [SerializeField]
        Color colorDeselect;
        [SerializeField]
        Image rightButtonImage;
        [SerializeField]
        Image leftButtonImage;

        DelayedFloatInput _delayedInput;
        Coroutine _rightButtonDeselect;
        Coroutine _leftButtonDeselect;
        int _currentIndex;


        void Start()
        {
            // Axis values are filtered through this object in ReadInputAxis, so it must exist
            // before the first Update.
            _delayedInput = new DelayedFloatInput(deltaTime);
            if (authorsContainers != null)
            {
                int maxCount = authorsContainers.childCount;
                // The integer overload excludes the maximum, so with 4 children the start index is
                // 0 to 3; with 0 children it is 0.
                _currentIndex = Random.Range(0, maxCount);
            }
            // With nothing to browse, the arrow images are removed. ReadInputAxis, NextAuthor and
            // PreAuthor also return early in this case.
            if (authorsContainers == null || authorsContainers.childCount == 0)
            {
                Destroy(rightButtonImage.gameObject);
                Destroy(leftButtonImage.gameObject);
            }
            OpenPage();
        }

        private void Update()
        {
            if (axisUtility != null)
            {
                // ReadInputAxis is passed as the callback that receives the axis value.
                axisUtility.GetValue(ReadInputAxis);
            }
        }

        void ReadInputAxis(float value)
        {
            if (authorsContainers == null || authorsContainers.childCount == 0 || _delayedInput == null) { return; }
            // Only values accepted by _delayedInput change the page. A positive value goes
            // forward, a negative one goes back, and zero does nothing.
            if (_delayedInput.ValueIsValid(value))
            {
                if (value > 0f)
                {   NextAuthor(); }
                else if (value < 0f)
                {   PreAuthor();  }
            }
        }

        IEnumerator DeselectButton(Image imageContainer)
        {
            if (imageContainer)
            {
                // This waits in unscaled time, so the highlight still clears when the game's time
                // scale is 0.
                yield return new WaitForSecondsRealtime(deltaTimeForSelection);
                imageContainer.color = colorDeselect;
            }
        }

        void OpenPage()
        {
            if (authorsContainers != null)
            {
                for (int i = 0; i < authorsContainers.childCount; i++)
                {
                    Transform container = authorsContainers.GetChild(i);
                    if (container && container.gameObject != null)
                    {
                        // Every child except the one at _currentIndex is deactivated, so only one
                        // panel is visible.
                        container.gameObject.SetActive(i == _currentIndex);
                    }
                }
            }
        }

        public void NextAuthor()
        {
            if (authorsContainers == null || authorsContainers.childCount == 0) { return; }

            // The child count is passed as the bound for the new index, keeping it usable by
            // GetChild in OpenPage.
            _currentIndex = MathfExtend.ChangeInCircle(_currentIndex, 1, authorsContainers.childCount);
            if (rightButtonImage)
            {
                rightButtonImage.color = colorSelect;
                // Any earlier timer is stopped so a quick second press restarts the highlight.
                // With a delay of 0.3 and presses at 0 and 0.2, the color clears at 0.5 instead of
                // at 0.3.
                if (_rightButtonDeselect != null) { StopCoroutine(_rightButtonDeselect); }
                _rightButtonDeselect = StartCoroutine(DeselectButton(rightButtonImage));
            }
            OpenPage();
        }

        public void PreAuthor()
        {
            if (authorsContainers == null || authorsContainers.childCount == 0) { return; }

            // This steps one place back, with the same bound as in NextAuthor.
            _currentIndex = MathfExtend.ChangeInCircle(_currentIndex, -1, authorsContainers.childCount);
            if (leftButtonImage)
            {
                leftButtonImage.color = colorSelect;
                if (_leftButtonDeselect != null) { StopCoroutine(_leftButtonDeselect); }
                _leftButtonDeselect = StartCoroutine(DeselectButton(leftButtonImage));
            }
            OpenPage();
        }

        public void OnSelectLink(LinkStruct linkInfo)
        {
            // IDs that do not match any case open nothing.
            switch (linkInfo.ID)
            {
                case "ixleria": Application.OpenURL("https://www.artist-one.example"); break;
                case "@ixleria": Application.OpenURL("https://www.instagram.com/sample.artist.one/"); break;
                case "BelradorYT": Application.OpenURL("https://www.youtube.com/c/SampleArtistTwo"); break;
                case "BelradorFB": Application.OpenURL("https://www.facebook.com/sampleartisttwo"); break;
                case "MonolithFB": Application.OpenURL("https://www.facebook.com/gaming/SampleStudioThree/"); break;
                case "MonolithTwitter": Application.OpenURL("https://twitter.com/SampleStudioThree/"); break;
                case "MonolithSite": Application.OpenURL("https://studio-three.example/"); break;
            }
        }
    }
}
