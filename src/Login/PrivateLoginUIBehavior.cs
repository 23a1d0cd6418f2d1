/*
 * Logs a player in and picks their role. On first start it refreshes the token of the most recent
 * account, or the user requests an SMS code and logs in by phone. Both routes store the
 * credentials in LoginLogic and then call Login. Login loads the role list and either logs into
 * the first role or opens the role-creation panel. Screen state is kept only in which panels are
 * active. The E_PostLogin handler, registered while the object is enabled, switches back to the
 * auto-login panel.
 */
using System;
using System.Collections.Generic;
using hcore;
using UnityEngine;

public class PrivateLoginUIBehavior : UIBehavior
{
    public UITweener TweenAlpha;
    public UILabel NoticeLabel;
    public UIInput PhoneInput;
    public UIInput NameInput;
    public UIToggle MaleToggle;
    public CountDownButton RegistryTimeButton;
    public GameObject AutoLoginPanel;
    public GameObject PhoneLoginPanel;
    public GameObject SetInfoPanel;
    public GameObject SettingPanel;
    public UILabel EnterGameLabel;
    public UISlider SystemVolumnSlider;
    public UISlider SystemVolumnSlider1;
    public UILabel NameLabel;
    public UILabel NameLabel1;
    public UISelectedObjects CheckVersion;

    private bool isVerifiyCard = false;
    /// <summary>
    /// Holds the last name OnBtnRandomName produced, so OnSexChanged can tell whether the user has
    /// since typed a name of their own and should keep it.
    /// </summary>
    private string lastRandomName;

    void OnEnable()
    {
        NoticeLabel.gameObject.SetActive(false);
        // The callback stops the countdown, restores the idle text and re-enables the button.
        // Calling it at once resets the button each time the panel opens.
        RegistryTimeButton.OnCountDownComplete = () =>
        {
            RegistryTimeButton.Stop();
            RegistryTimeButton.ButtonLable.text = StrDictionary.GetStr(501);
            RegistryTimeButton.GetComponent<UIButton>().isEnabled = true;
        };
        RegistryTimeButton.OnCountDownComplete();
        PlayerLoginData.UserInfo recentAccount = Singleton<PlayerLoginData>.instance.GetRecentAccount();
        // The phone panel shows only when no account is remembered, and the auto-login panel only
        // once a role exists. Both can be hidden while Start refreshes the remembered account.
        PhoneLoginPanel.SetActive(recentAccount == null);
        AutoLoginPanel.SetActive(Role.Instance != null);
        SetInfoPanel.SetActive(false);
        SettingPanel.SetActive(false);
        if (RoleMagicTower.Instance != null && RoleMagicTower.Instance.IsInMagicTowerScene)
        {
            EnterGameLabel.text = "返回游戏";
        }
        else
        {
            EnterGameLabel.text = "进入游戏";
        }
        // Written by OnBtnReqVerifyCode after a code is sent, so the field starts with the last
        // phone that received one.
        string lastPhone = PlayerPrefs.GetString("LastLoginPhone", "");
        if (!string.IsNullOrEmpty(lastPhone))
        {
            PhoneInput.value = lastPhone;
        }
        // The default -1 keeps the version check hidden when the variable is unset; only the value
        // 1 shows it.
        CheckVersion.active = (VariableSystem.Get(VariableKey.VK_check_version, -1) == 1);
        SystemVolumnSlider.value = SoundManager.Instance.SystemVolumn;
        SystemVolumnSlider1.value = SoundManager.Instance.SystemVolumn;
        // Paired with the removal in OnDisable, so the handler runs only while this panel is
        // enabled.
        EventManager.RegisterEventHandler<E_PostLogin>(OnPostLogin);
    }

    void OnDisable()
    {
        EventManager.RemoveEventHandler<E_PostLogin>(OnPostLogin);
    }

    void OnPostLogin(E_PostLogin evt)
    {
        SetInfoPanel.SetActive(false);
        CheckVersion.active = (VariableSystem.Get(VariableKey.VK_check_version, -1) == 1);
        EventManager.DispatchEvent(new E_HideRotateWaitingBox());
        ShowAutoLogin(true);
    }

    /// <summary>
    /// Unity calls Start once, after the first OnEnable. An existing role means a login already
    /// happened, so nothing is refreshed.
    /// </summary>
    void Start()
    {
        if (Role.Instance != null)
        {
            return;
        }
        PlayerLoginData.UserInfo recentAccount = Singleton<PlayerLoginData>.instance.GetRecentAccount();
        if (recentAccount != null)
        {
            EventManager.DispatchEvent(new E_ShowRotateWaitingBox());
            // The first callback hides the waiting box and pops a notice only for a non-zero code;
            // closing that notice quits the application. The second callback stores the refreshed
            // credentials, records the account and goes on to Login, which shows its own waiting
            // box.
            DranetixLoginInterface.UpdateAccessToken(recentAccount.openid, recentAccount.openkey, "", (error) =>
            {
                EventManager.DispatchEvent(new E_HideRotateWaitingBox());
                if (error != 0)
                {
                    EventManager.DispatchEvent(new E_PopUpNotice("帐号登录失败，原因：" + GetError(error) + "！", () => { Application.Quit(); }));
                }
            }, (openid, openkey, verifiycard) =>
            {
                Singleton<LoginLogic>.instance.openId = openid;
                Singleton<LoginLogic>.instance.openKey = openkey;
                Singleton<PlayerLoginData>.instance.AddHistoryAccount(openid, openkey);
                isVerifiyCard = verifiycard;
                Login();
            });
        }
    }

    void ShowAutoLogin(bool show)
    {
        AutoLoginPanel.SetActive(show);
        PhoneLoginPanel.SetActive(!show);
    }

    /// <summary>
    /// On code 0 the phone is saved and the button stays disabled while its countdown runs, until
    /// the callback set in OnEnable re-enables it. NoticeError ignores 0, so the success notice is
    /// not overwritten.
    /// </summary>
    public void OnBtnReqVerifyCode(UIInput phone)
    {
        DranetixLoginInterface.ReqVerifyCode(phone.value, "", (error) =>
        {
            if (error == 0)
            {
                Notice("短信登录码发送成功");
                PlayerPrefs.SetString("LastLoginPhone", phone.value);
                RegistryTimeButton.Reset();
                RegistryTimeButton.Play();
                RegistryTimeButton.GetComponent<UIButton>().isEnabled = false;
            }
            NoticeError(error);
        });
    }

    public void OnBtnLoginByPhone(UIInput phone, UIInput verifycode)
    {
        DranetixLoginInterface.LoginByVerifyCode(phone.value, verifycode.value, "", (error) =>
        {
            NoticeError(error);
        }, (openid, openkey, verifiycard) =>
        {
            Singleton<LoginLogic>.instance.openId = openid;
            Singleton<LoginLogic>.instance.openKey = openkey;
            Singleton<PlayerLoginData>.instance.AddHistoryAccount(openid, openkey);
            Login();
        });
    }

    /// <summary>
    /// Does nothing when a role already exists. The male toggle maps to 1 and anything else to 2.
    /// Only a failure callback is passed: it hides the waiting box, and only an
    /// InternerErrorException also shows a notice and dispatches E_StopContinueHandleError.
    /// </summary>
    public void OnBtnSetInfo(UIInput name, UIToggle male)
    {
        if (Role.Instance == null)
        {
            EventManager.DispatchEvent(new E_ShowRotateWaitingBox());
            Singleton<LoginLogic>.instance.createRole(name.value, male.value ? (byte)1 : (byte)2, 0, "", new List<int>(), new List<byte>(),
              (e) =>
              {
                  EventManager.DispatchEvent(new E_HideRotateWaitingBox());
                  if (e is InternerErrorException)
                  {
                      Utils.PopUpNotice("#537");
                      EventManager.DispatchEvent(new E_StopContinueHandleError());
                  }
              });
        }
    }

    /// <summary>
    /// Joins one type-1 entry with one type-3 entry (male toggle on) or one type-2 entry. Integer
    /// Random.Range excludes its upper bound, so with 5 rows the index runs 0 to 4. Each list needs
    /// at least one row, or the indexing throws.
    /// </summary>
    public void OnBtnRandomName()
    {
        List<Table_RandomName> lastName = Table_RandomName.getListByType(1);
        List<Table_RandomName> firstName;
        if (MaleToggle.value)
        {
            firstName = Table_RandomName.getListByType(3);
        }
        else
        {
            firstName = Table_RandomName.getListByType(2);
        }
        NameInput.value = lastName[UnityEngine.Random.Range(0, lastName.Count)].Name;
        NameInput.value += firstName[UnityEngine.Random.Range(0, firstName.Count)].Name;
        lastRandomName = NameInput.value;
    }

    public void OnSexChanged()
    {
        if (lastRandomName == NameInput.value)
        {
            OnBtnRandomName();
        }
    }

    /// <summary>
    /// Reads Role.Instance.Name, so a role must exist before this runs.
    /// </summary>
    public void OnBtnSetting()
    {
        NameLabel.text = Role.Instance.Name;
        NameLabel1.text = Role.Instance.Name;
        SettingPanel.SetActive(true);
        AutoLoginPanel.SetActive(false);
    }

    public void OnBtnSetName()
    {
        // Empty input is rejected before changeName is called. On success both labels are
        // refreshed from Role.Instance rather than from the typed text.
        EventManager.DispatchEvent(new E_ShowInputBox("#552", LogicConst.RoleNickMaxLength, (name) =>
        {
            if (string.IsNullOrEmpty(name))
            {
                Utils.CenterNotice("昵称不能为空哦亲~！");
                return;
            }
            RoleInfo.Instance.changeName(name, () =>
            {
                NameLabel.text = Role.Instance.Name;
                NameLabel1.text = Role.Instance.Name;
            }, null);
        }
            ));
    }

    public void OnBtnHideSetting()
    {
        SettingPanel.SetActive(false);
        AutoLoginPanel.SetActive(true);
    }

    /// <summary>
    /// Both sliders drive one volume, and the one whose own GameObject is active is the source.
    /// activeSelf ignores parents, so a slider under a hidden panel still counts.
    /// </summary>
    public void OnSystemVolumnSliderChanged()
    {
        if (SystemVolumnSlider.gameObject.activeSelf)
        {
            SoundManager.Instance.SystemVolumn = SystemVolumnSlider.value;
        }
        else
        {
            SoundManager.Instance.SystemVolumn = SystemVolumnSlider1.value;
        }
    }

    public void OnBtnUseExchangeCode(UIInput code)
    {
        RoleInfo.Instance.useExchangeCode(code.value);
    }

    public void OnBtnQuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Called by Start and OnBtnLoginByPhone after the credentials are stored. With no roles it
    /// prefills a random name and opens the creation panel. Otherwise only roleList[0] is logged
    /// into. Every failure path hides the waiting box, and only an InternerErrorException shows a
    /// notice: #539 for the role login, #540 for the list.
    /// </summary>
    public void Login()
    {
        EventManager.DispatchEvent(new E_ShowRotateWaitingBox());
        Singleton<LoginLogic>.instance.LoadRoleList((roleList) =>
        {
            EventManager.DispatchEvent(new E_HideRotateWaitingBox());
            if (roleList.Count == 0)
            {
                PhoneLoginPanel.SetActive(false);
                OnBtnRandomName();
                SetInfoPanel.SetActive(true);
            }
            else
            {
                Singleton<LoginLogic>.instance.Login(roleList[0].uuid, (int)roleList[0].zoneId, (loginData) =>
                {
                    CheckVersion.active = (VariableSystem.Get(VariableKey.VK_check_version, -1) == 1);
                    EventManager.DispatchEvent(new E_HideRotateWaitingBox());
                    ShowAutoLogin(true);
                }, (e) =>
                {
                    EventManager.DispatchEvent(new E_HideRotateWaitingBox());
                    if (e is InternerErrorException)
                    {
                        Utils.PopUpNotice("#539");
                        EventManager.DispatchEvent(new E_StopContinueHandleError());
                    }
                });
            }
        }, (e) =>
        {
            EventManager.DispatchEvent(new E_HideRotateWaitingBox());
            if (e is InternerErrorException)
            {
                Utils.PopUpNotice("#540");
                EventManager.DispatchEvent(new E_StopContinueHandleError());
            }
        });
    }

    /// <summary>
    /// Inside the magic-tower scene this only hides the UI. Elsewhere it asks RoleScene to open
    /// that scene with a simulated message.
    /// </summary>
    public void OnBtnEnterGame()
    {
        if (RoleMagicTower.Instance != null && RoleMagicTower.Instance.IsInMagicTowerScene)
        {
            Hide();
            return;
        }
        RoleScene.Instance.sendSimulationMessage(new MsgOpenMagicTowerScene());
    }

    /// <summary>
    /// Maps DranetixLoginInterface result codes to display text. Any code not listed gets the
    /// default text.
    /// </summary>
    private string GetError(int error)
    {
        switch (error)
        {
            case 10002:
                return "手机号格式错误";
            case 10004:
                return "短信登录码发送失败";
            case 10005:
                return "短信登录码已发送";
            case 10006:
                return "帐号不存在";
            case 10007:
                return "登录码错误";
            case 10008:
                return "登录码过期";
            case 10009:
                return "操作失败";
            case 10011:
                return "错误的证件号码";
            case 10012:
                return "证件号码已被注册";
            case 10013:
                return "登录凭证过期";
            case 10015:
                return "今日请求登录码次数限制";
            case 10016:
                return "帐号请求登录码次数限制";
            case 10017:
                return "身份证名称号码不匹配";
            case 404:
                return "网络连接失败";
            default:
                return "未知错误";
        }
    }

    private void NoticeError(int error)
    {
        if (error != 0)
        {
            Notice(GetError(error));
        }
    }

    /// <summary>
    /// Re-anchoring the child sprite fits it to the new text. Resetting the tween before playing
    /// replays the fade for every notice, even one that arrives mid-fade.
    /// </summary>
    private void Notice(string msg)
    {
        NoticeLabel.text = msg;
        NoticeLabel.gameObject.SetActive(true);
        NoticeLabel.GetComponentInChildren<UISprite>().ResetAndUpdateAnchors();
        TweenAlpha.ResetToBeginning();
        TweenAlpha.PlayForward();
    }
}
