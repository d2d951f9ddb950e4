/*
 * Makes a row of buttons act as tabs: at most one shows its highlight sprite and color, and that
 * one is exposed as SelectedMenu. Start wires each button's click to Select and then selects the
 * first entry, so the array needs at least one element.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HighlightMenuBar : MonoBehaviour
{
    [Serializable]
    public class MenuButton
    {
        public Button Button;
        public Sprite NormalSprite;
        public Sprite HighlightSprite;
        public string Name;

        public Color NormalColor = Color.white;
        public Color HighlightColor = Color.white;

        /// <summary>
        /// Set in Initialize; Select reaches the sibling buttons through it, so Select cannot run
        /// before Initialize.
        /// </summary>
        private HighlightMenuBar parent;
        private Image image;

        public void Initialize(int index, HighlightMenuBar parent)
        {
            this.parent = parent;
            this.image = Button.GetComponent<Image>();

            Button.onClick.AddListener(Select);
        }

        /// <summary>
        /// The order matters: every button is reset first, this one included, and only then
        /// highlighted, so only this button ends up lit.
        /// </summary>
        public void Select()
        {
            // 일괄 초기화
            foreach(var button in parent.MenuButtons)
            {
                button.Normal();
            }

            Highlight();
            
            parent.SelectMenu(this);
        }

        private void Normal()
        {
            image.sprite = NormalSprite;
            image.color = NormalColor;
        }

        private void Highlight()
        {
            image.sprite = HighlightSprite;
            image.color = HighlightColor;
        }
    }

    public MenuButton[] MenuButtons;

    public MenuButton SelectedMenu { get; private set; }

    private void Start()
    {
        for (int i = 0; i < MenuButtons.Length; i++)
        {
            MenuButtons[i].Initialize(i, this);
        }

        MenuButtons[0].Select();
    }

    private void SelectMenu(MenuButton menu)
    {
        SelectedMenu = menu;
    }
}
