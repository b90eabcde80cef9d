/*
 * Coordinates the result screen's tool pages and the scene's look. Each effect property ignores an
 * unchanged value and otherwise stores it and forwards it to the GameField3D singleton.
 * BackgroundColor also raises a static event. The Show methods open one page by a fixed index,
 * show the premium dialog instead for pro pages when the account is not premium, and switch the
 * toolbar and Complete button to the Close button. Start initialises and hides every page and
 * wires Close, which returns to the toolbar view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Hive.PellaVik;

namespace PixelArt.ColoringResult
{
    public class ResultToolsControl : MonoBehaviour
    {
        /// <summary>
        /// These start at 0.5 but are sent to GameField3D only when a setter receives a different
        /// value.
        /// </summary>
        private float _lightDir = 0.5f;
        private float _lightInt = 0.5f;
        private float _DOF = 0.5f;

        /// <summary>
        /// Static, so handlers are shared by all instances. It is raised only after an actual
        /// change, once the scene has been updated.
        /// </summary>
        public static event Action<Color> OnBackgroundColorChanged;
        
        public Transform ToolBar;
        public Button CloseButton;
        public Button CompleteButton;
        /// <summary>
        /// The order is fixed by the Show methods: indices 0 to 7 are background, light intensity,
        /// light colour, DOF, vignette, bloom, aberration and grain. The list needs at least eight
        /// entries for ShowGrain to work.
        /// </summary>
        public List<ToolPage> Pages;
        public ColoringSetupTitle Titles;

        private ToolPage _selectedPage;
        private Color _backgroundColor;
        private Color _lightColor;
        private float _DOFAperture =         0;
        private Color _vignette;
        private float _bloom =               0;
        private float _chromaticAberration = 0;
        private float _grain =               0;

        /// <summary>
        /// null means no page is open: the toolbar and Complete button are shown and Close is
        /// hidden, and an open page reverses that. For example, switching from Pages[0] to Pages[2]
        /// clears page 0, which hides its GameObject, and then shows page 2.
        /// </summary>
        public ToolPage SelectedPage 
        { 
            get { return _selectedPage; } 
            set 
            { 
                // An equal assignment returns before the buttons are touched, so their state stays
                // as it was.
                if(_selectedPage == value) return;
                if(_selectedPage != null) 
                    _selectedPage.Selected = false;
                if(value != null)
                    value.Selected = true; 
                ToolBar.gameObject.SetActive(value == null);
                CloseButton.gameObject.SetActive(value != null);
                CompleteButton.gameObject.SetActive(value == null);
                _selectedPage = value;
            } 
        }

        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                if(_backgroundColor == value)
                    return;

                _backgroundColor = value;

                // The scene is updated before listeners are told, so a handler sees the new
                // background already applied.
                Singleton<GameField3D>.Instance.SetBackgroundColor( _backgroundColor );

                if(OnBackgroundColorChanged != null)
                    OnBackgroundColorChanged( _backgroundColor );
            }
        }

        public Color LightColor
        {
            get { return _lightColor; }
            set
            {
                if(_lightColor == value)
                    return;

                _lightColor = value;

                Singleton<GameField3D>.Instance.SetLightColor( _lightColor );
            }
        }

        public float LightDir
        {
            get { return _lightDir; }
            set
            {
                if(_lightDir == value)
                    return;

                _lightDir = value;

                Singleton<GameField3D>.Instance.SetLightDirection( _lightDir );
            }
        }
        public float LightInt
        {
            get { return _lightInt; }
            set
            {
                if(_lightInt == value)
                    return;

                _lightInt = value;

                Singleton<GameField3D>.Instance.SetLightIntensity( _lightInt );
            }
        }

        public float DOF
        {
            get { return _DOF; }
            set
            {
                if(_DOF == value)
                    return;

                _DOF = value;

                Singleton<GameField3D>.Instance.SetDOF(_DOF);
            }
        }

        public float DOFAperture
        {
            get { return _DOFAperture; }
            set
            {
                if (_DOFAperture == value)
                    return;

                _DOFAperture = value;
                Singleton<GameField3D>.Instance.SetDOFAperture(_DOFAperture);
            }
        }

        public Color Vignette
        {
            get { return _vignette; }
            set
            {
                if (_vignette == value)
                    return;

                _vignette = value;

                Singleton<GameField3D>.Instance.SetVignetteColor(_vignette);
            }
        }

        public float Bloom
        {
            get { return _bloom; }
            set
            {
                if (_bloom == value)
                    return;

                _bloom = value;
                Singleton<GameField3D>.Instance.SetBloom(_bloom);
            }
        }

        public float ChromaticAberration
        {
            get { return _chromaticAberration; }
            set
            {
                if (_chromaticAberration == value)
                    return;

                _chromaticAberration = value;

                Singleton<GameField3D>.Instance.SetChromaticAberration(_chromaticAberration);
            }
        }


        /// <summary>
        /// Same pattern as the other effects: grain starts at 0 and is forwarded only when it
        /// changes.
        /// </summary>
        public float SetGrain
        {
            get { return _grain; }
            set
            {
                if (_grain == value)
                    return;

                _grain = value;

                Singleton<GameField3D>.Instance.SetGrain(_grain);
            }
        }

        /// <summary>
        /// Returns false, with the current page left open, when a pro page is requested without a
        /// premium account. Otherwise it selects Pages[index] and switches Titles to the same
        /// index, so the title order must match the page order. For example, ShowDOF(true) for a
        /// free user only opens the premium dialog. None of the Show wrappers use the return value.
        /// </summary>
        private bool ShowPage(bool pro, int index)
        {
            if(pro && !GameData.Instance.PremiumAccount)
            {
                UIHelper.ShowPremiumDialog(Analytics.SubscriberType.Standart);
                return false;
            }

            SelectedPage = Pages[index];
            Titles.SwitchToTitle(index);
            return true;
        }

        public void ShowBackColors(bool pro)
        {
            ShowPage(pro, 0);
        }

        public void ShowLightInt(bool pro)
        {
            ShowPage(pro, 1);
        }

        public void ShowLightColors(bool pro)
        {
            ShowPage(pro, 2);
        }

        public void ShowDOF(bool pro)
        {
            ShowPage(pro, 3);
        }

        public void ShowVignette(bool pro)
        {
            ShowPage(pro, 4);
        }

        public void ShowBloom(bool pro)
        {
            ShowPage(pro, 5);
        }


        public void ShowAberration(bool pro)
        {
            ShowPage(pro, 6);
        }

        public void ShowGrain(bool pro)
        {
            ShowPage(pro, 7);
        }

        private void Start()
        {
            // Close is a named method so that OnDestroy can detach it. The second handler creates
            // an Anoncer under Titles on each press.
            CloseButton.OnPressed += Close;
            CloseButton.OnPressed += (sender, args) =>
            {
                Anoncer.Create(Titles.transform);
            };
            // Hidden directly, because SelectedPage is already null and assigning it would return
            // early.
            CloseButton.gameObject.SetActive(false);

            foreach(var page in Pages)
            {
                if(page == null)
                    continue;

                // After Init, each page is hidden so that it appears only through SelectedPage,
                // where ToolPage.SetSelected toggles its GameObject. null entries are skipped.
                page.Init();
                page.gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            CloseButton.OnPressed -= Close;
        }

        /// <summary>
        /// Clearing the page brings back the toolbar and Complete button and hides Close. The title
        /// toolbars are hidden afterwards.
        /// </summary>
        private void Close(object sender, EventArgs e)
        {
            SelectedPage = null;
            Titles.HideToolbars();
        }
    }
}
