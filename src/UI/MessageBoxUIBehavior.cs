/*
 * Popup with a title, parsed text and up to three buttons, each tied to an optional action.
 * ShowMessageBox fills the labels, stores the actions, shows or hides the second and third
 * buttons, and then re-lays out the grid. Each OnBtn handler runs its stored action and then hides
 * the box. Hiding stops every countdown button.
 */
using UnityEngine;
using System;

public class MessageBoxUIBehavior : PopUpBaseUIBehavior
{
    public UILabel m_TitleLabel;
    public UILabel m_TextLabel;
    public UIGrid m_BtnGrid;
    public GameObject[] Buttons = new GameObject[3];
    public UILabel[] ButtonLables = new UILabel[3];
    public CountDownButton[] CountDownButtons = new CountDownButton[3];

    /// <summary>
    /// One action per button slot, in the same order as Buttons and ButtonLables.
    /// </summary>
    System.Action[] m_DelButtons = new System.Action[3];
    
    protected override void OnHideImp()
    {
        base.OnHideImp();
        foreach (var button in CountDownButtons)
        {
            button.Stop();
        }
    }
    
    public void ShowMessageBox(string title, string text,
        string buttonLable1 = "", System.Action onButton1 = null,
        string buttonLable2 = "", System.Action onButton2 = null,
        string buttonLable3 = "", System.Action onButton3 = null)
    {
        // Without a first label the box is not shown and nothing is changed; the first button's
        // visibility is never set here.
        if (buttonLable1 == "")
        {
            return;
        }
        
        Show();

        m_TitleLabel.text = title;
        m_TextLabel.text = StrDictionary.ParseStr(text);

        // All three slots are overwritten on each show, so actions from an earlier box do not
        // carry over; a null slot makes its button only hide the box.
        m_DelButtons[0] = onButton1;
        m_DelButtons[1] = onButton2;
        m_DelButtons[2] = onButton3;

        ButtonLables[0].text = buttonLable1;
        if (buttonLable2 == "")
        {
            Buttons[1].SetActive(false);
        }
        else
        {
            Buttons[1].SetActive(true);
            ButtonLables[1].text = buttonLable2;
        }

        if (buttonLable3 == "")
        {
            Buttons[2].SetActive(false);
        }
        else
        {
            Buttons[2].SetActive(true);
            ButtonLables[2].text = buttonLable3;
        }
        m_BtnGrid.Reposition();
    }

    public void OnBtn1()
    {
        // The action runs before Hide, while the box is still shown.
        if (m_DelButtons[0] != null)
        {
            m_DelButtons[0]();
        }
        Hide();
    }

    public void OnBtn2()
    {
        if (m_DelButtons[1] != null)
        {
            m_DelButtons[1]();
        }
        Hide();
    }

    public void OnBtn3()
    {
        if (m_DelButtons[2] != null)
        {
            m_DelButtons[2]();
        }
        Hide();
    }
    
}
