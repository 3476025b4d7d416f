/*
 * Adjusts the main hub menu once, in Awake. The quit button is removed on WebGL, and the continue
 * button is removed when thereIsContnue is off. The extras button is hidden unless accounts,
 * online play and Bramedex accounts are all enabled.
 */
using Pearl;
using Pearl.UI;
using UnityEngine;

namespace LORDEREL
{
    public class HUBMenuPage : GenericPage
    {
        [Header("Dynamic buttons")]
        [SerializeField] PearlButton startButton;
        [SerializeField] PearlButton quitButton;
        [SerializeField] PearlButton continueButton;
        [SerializeField] PearlButton optionsButton;
        [SerializeField] GameObject extraButton;
        [SerializeField] bool thereIsContnue;
        protected override void Awake()
        {
            base.Awake();
            if(Application.platform == RuntimePlatform.WebGLPlayer && quitButton)
            {
                Destroy(quitButton.gameObject);
            }
            if(!thereIsContnue && continueButton)
            {
                Destroy(continueButton.gameObject);
                // With the continue button gone, downward navigation from start now leads to
                // options.
                startButton.SetDownNavigation(optionsButton);
            }
            if (extraButton)
            {
                if(!(UserManager.UseAccount && GameManager.ThereIsOnline && SpecificGameManager.UseBramedexAccounts))
                {
                    extraButton.SetActive(false);
                }
            }
                  
        }
    }
}
