/*
 * Runs the main menu scene. Start spawns the saved car, or the default car if none is found, syncs
 * the option widgets with PlayerInfo, shows an ad on returns to the menu, and schedules the first
 * tutorial. The button handlers switch between the menu graphic, the options panel and a popup, or
 * load other scenes. The nested Tutorial and Options classes each toggle a group of panels and
 * effects as one unit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
namespace RALNEDEX
{
    public class MainMenuController : MonoBehaviour
    {
        [System.Serializable]
        public class Tutorial
        {
            [Space]
            public MonoBehaviour backgroundEffect;
            public GameObject guiPanel;
            public CanvasGroup fadeGraphic;
            public Color activeColor;
            public Color defaultColor;

            [Space]
            public CollapsingMenuController menuController;

            public float animationDuration = 0.5f; 
            [Space]
            public GameObject[] images = new GameObject[0];
            public Button[] disablableButtons = new Button[0];

            /// <summary>
            /// While a tutorial is active, its images take activeColor, the listed buttons and the
            /// collapsing menu are disabled, and fadeGraphic fades in from 0 over 0.2 seconds.
            /// Deactivating restores the colours and controls without a fade-out.
            /// </summary>
            public void SetActive(bool value)
            {
                if (guiPanel != null)
                {
                    guiPanel.SetActive(value);
                }
                if (backgroundEffect != null)
                {
                    backgroundEffect.enabled = value;
                }

                foreach (var item in images)
                {
                    // Entries without a RawImage are skipped, but a null entry in the array would
                    // throw here.
                    RawImage img = item.GetComponent<RawImage>();
                    if (img)
                    {
                        if (value)
                        {
                            img.color = activeColor;
                        }
                        else
                        {
                            img.color = defaultColor;
                        }
                    }
                }

                foreach (var item in disablableButtons)
                {
                    item.enabled = !value;
                }
                if (menuController)
                {
                    menuController.enabled = !value;
                }

                if (fadeGraphic && value)
                {
                    fadeGraphic.alpha = 0;
                    fadeGraphic.DOFade(1, 0.2f);
                }
            }

            IEnumerator StartAnimator(float delay)
            {
                yield return new WaitForSeconds(delay);
            }
        }

        [System.Serializable]
        public class Options
        {
            public GameObject optionsGraphic;
            public MonoBehaviour backgroundEffect;

            [Space]
            public Dropdown qualityDropDown;
            public RadioGroup controlTypeRadioGroup;

            public bool active;

            /// <summary>
            /// The background effect follows the value through active.
            /// </summary>
            public void SetActive(bool value)
            {
                this.active = value;
                if (optionsGraphic != null)
                {
                    optionsGraphic.SetActive(value);
                }
                if (backgroundEffect != null)
                {
                    backgroundEffect.enabled = active;
                }
            }
        }

        /// <summary>
        /// Private and not serialized, so the inspector cannot change it; while it stays true, the
        /// multiplayer button loads the map scene.
        /// </summary>
        bool EnableMultiplayer = true;
        public GameObject defaultCar;
        public Transform spawnPoint;

        [Space]
        public GameObject menuGraphic;

        [Space]
        public bool alwaysShowTutorial;

        public float tutorialDelay = 0.5f;
        public Tutorial[] tutorials;

        [Space]
        public GameObject popupPanel;

        [Space]
        public Options optionsController = new Options();


        // Use this for initialization
        static bool isLaunched = false;
        /// <summary>
        /// isLaunched is static, so it survives scene reloads: the first Start shows no ad, and
        /// later returns to the menu do.
        /// </summary>
        void Start()
        {
            LoadCar();
            optionsController.SetActive(false);
            popupPanel.SetActive(false);

            if (optionsController.qualityDropDown != null)
            {
                optionsController.qualityDropDown.value = PlayerInfo.QualityLevel;
            }
            if (optionsController.controlTypeRadioGroup != null)
            {
                // The enum is cast to an item index, so the radio items must be ordered like the
                // ControlType values.
                optionsController.controlTypeRadioGroup.SelectItem((int)PlayerInfo.SelectedControlType);
            }

            if (AdsManager.Instance && isLaunched)
            {
                AdsManager.Instance.ShowAds(Location.MainMenu);
            }
            isLaunched = true;
            if (!PlayerInfo.MenuTutorialViewed || alwaysShowTutorial)
            {
                // Set before the coroutine starts, so the tutorial appears only once unless
                // alwaysShowTutorial is on.
                PlayerInfo.MenuTutorialViewed = true;
                StartCoroutine(ShowTutorial());
            }
        }

        private void LoadCar()
        {
            // When the saved name loads nothing, the default car is spawned, and its name and
            // index 0 are saved as the current car.
            GameObject carObject = OGResources.Cars.Load(PlayerInfo.CurrentCarName);
            GameObject car = null;

            if (carObject != null)
            {
                car = Instantiate(carObject,
                                            spawnPoint.position,
                                            spawnPoint.rotation);
            }
            else
            {
                if(defaultCar != null)
                {
                    car = Instantiate(defaultCar, 
                                            spawnPoint.position,
                                            spawnPoint.rotation);
                    PlayerInfo.CurrentCarName = defaultCar.name;
                    PlayerInfo.CurrentCarIndex = 0;
                }
                else
                {
                    Debug.Log("EMPTY DEFAULT CAR. IT IS REQUIRED ON THE FIRST LAUNCH!");
                }
                
            }  
            if (car != null)
            {
                // The spawned menu car goes through the same preparation the garage applies to its
                // cars.
                Utils.ClearGameObject(car);
                if (car.GetComponent<VehicleVisuals>())
                {
                    car.GetComponent<VehicleVisuals>().SetSaloonVisible(false);
                }
            }
        }

        public void OnPlayButtonPressed()
        {
            SceneLoader.LoadScene(Scenes.Garage, true, true);
        }

        public void OnMultiplayerButtonPressed()
        {
            if (EnableMultiplayer)
            {
                SceneLoader.LoadScene(Scenes.MultiPlayerMap, true, true);
            }
            else
            {
                menuGraphic.SetActive(false);
                optionsController.SetActive(false);
                popupPanel.SetActive(true);

                // The popup closes itself after 2 seconds and restores the menu.
                StartCoroutine(ClosePopup());
            }
        }

        public void OnOptionsButtonPressed()
        {
            menuGraphic.SetActive(false);
            optionsController.SetActive(true);

            popupPanel.SetActive(false);
        }

        public void OnMoreGamesButtonPressed()
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.ShowMoreGames();
            }
        }

        public void OnExitButtonPressed()
        {
            Application.Quit();
        }

        public void OnExitOptionsPressed()
        {
            menuGraphic.SetActive(true);
            optionsController.SetActive(false);

            popupPanel.SetActive(false);
        }

        public void OnControlTypeChanged(int val)
        {
            // The int is cast straight to the enum without a range check.
            PlayerInfo.SelectedControlType = (PlayerInfo.ControlType)val;       
            print(PlayerInfo.SelectedControlType);
        }

        public void OnQualitySettingsChanged(int val) 
        {
            PlayerInfo.QualityLevel = val;
        }


        public void ShowTutorial(int index)
        {
            // Throws for an index outside tutorials.
            tutorials[index].SetActive(true);
        }

        public void HideTutorial(int index)
        {
            tutorials[index].SetActive(false);
        }

        /// <summary>
        /// The parameterless overload is the coroutine that Start runs; after tutorialDelay it
        /// shows tutorial 0.
        /// </summary>
        IEnumerator ShowTutorial()
        {
            yield return new WaitForSeconds(tutorialDelay);
            ShowTutorial(0);
        }

        IEnumerator ClosePopup()
        {
            // Waits a fixed 2 seconds, then restores the same state as OnExitOptionsPressed.
            yield return new WaitForSeconds(2);
            menuGraphic.SetActive(true);
            optionsController.SetActive(false);

            popupPanel.SetActive(false);
        }

    }
}
