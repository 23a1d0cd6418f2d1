using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LoginTests
{
    const string L = "PrivateLoginUIBehavior", P = L + "/PhoneLoginPanel", S = L + "/SetInfoPanel", A = L + "/AutoLoginPanel", T = L + "/SettingPanel";

    static LoginTests()
    {
        StartedGame.Ensure();
    }

    static string Do(string line)
    {
        Assert.Equal("", Host.Execute(line));
        return TextScreen.Render();
    }

    /// <summary>Opens the login window anew with no role, connected, as on a start; a first start has no saved account.</summary>
    static void Restart(bool first = true)
    {
        if (first)
        {
            File.Delete("PlayerPrefs.txt");
        }
        Role.Instance = null;
        hcore.System.Instance.Connect();
        UnityEngine.Object.Destroy(UIManager.Root.Find(L).gameObject);
        LoginManager.ShowLoginUI();
        Host.Execute("wait 2");
    }

    /// <summary>Asks for a code for the phone; returns the code the sign-in stand-in printed.</summary>
    static string RequestCode(string phone)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        Do("set " + P + "/PhoneInput " + phone);
        Do("click " + P + "/RegistryTimeButton OnBtnReqVerifyCode " + P + "/PhoneInput");
        Console.SetOut(console);
        Match code = Regex.Match(printed.ToString(), "code for " + phone + ": (\\d+)");
        return code.Success ? code.Groups[1].Value : null;
    }

    internal static string PhoneLogin(string phone)
    {
        Restart();
        Do("set " + P + "/CodeInput " + RequestCode(phone));
        Do("click " + P + "/LoginButton OnBtnLoginByPhone " + P + "/PhoneInput " + P + "/CodeInput");
        return StartedGame.Until(S);
    }

    internal static string CreateRole(string name)
    {
        Do("set " + S + "/NameInput " + name);
        return Do("click " + S + "/OkButton OnBtnSetInfo " + S + "/NameInput " + S + "/MaleToggle");
    }

    [Fact]
    public void LoginScreenOpensOnStart()
    {
        Restart();
        string screen = TextScreen.Render();
        Assert.Contains(P + "/RegistryTimeButton/ButtonLable \"获取验证码\"", screen);
        Assert.DoesNotContain(A, screen);
    }

    [Fact]
    public void PhoneAndCodeErrorsShowOnTheWindow()
    {
        Restart();
        Assert.Null(RequestCode(""));
        Assert.Contains("NoticeLabel \"手机号格式错误\"", TextScreen.Render());
        Assert.NotNull(RequestCode("13900000001"));
        string screen = Do("wait 31");
        Assert.Contains("NoticeLabel \"短信登录码发送成功\"", screen);
        Assert.Contains("RegistryTimeButton (disabled)", screen);
        Assert.Contains("ButtonLable \"59s\"", screen);
        Do("set " + P + "/CodeInput 1");
        screen = Do("click " + P + "/LoginButton OnBtnLoginByPhone " + P + "/PhoneInput " + P + "/CodeInput");
        Assert.Contains("NoticeLabel \"登录码错误\"", screen);
        Assert.Null(Role.Instance);
    }

    [Fact]
    public void NewAccountCreatesItsRoleThenPostLogin()
    {
        PhoneLogin("13900000010");
        CreateRole("先到");
        StartedGame.Until("AutoLoginPanel");
        string screen = PhoneLogin("13900000020");
        string given = Regex.Match(screen, S + "/NameInput input \"(.)(.+)\"").Groups[2].Value;
        Assert.Contains(given, new[] { "芳", "静", "丽" });
        Do("set " + S + "/MaleToggle true");
        given = Regex.Match(TextScreen.Render(), S + "/NameInput input \"(.)(.+)\"").Groups[2].Value;
        Assert.Contains(given, new[] { "伟", "强", "磊" });
        CreateRole("先到");
        screen = StartedGame.Until("MessageBoxUIBehavior");
        Assert.Contains("创建角色失败", screen);
        Assert.Null(Role.Instance);
        Do("click MessageBoxUIBehavior/Buttons0 OnBtn1");
        CreateRole("后来");
        screen = StartedGame.Until(A);
        Assert.Contains(A + "/EnterGameButton/EnterGameLabel \"进入游戏\"", screen);
        Assert.DoesNotContain(S, screen);
        Assert.Equal("后来", Role.Instance.Name);
        Assert.Equal(1, Role.Instance.Gender);
    }

    [Fact]
    public void SavedAccountLogsInOnTheNextStart()
    {
        PhoneLogin("13900000030");
        CreateRole("回来");
        StartedGame.Until(A);
        Restart(false);
        string screen = StartedGame.Until(A);
        Assert.DoesNotContain(P, screen);
        Assert.Equal("回来", Role.Instance.Name);
        File.WriteAllText("DranetixAccounts.txt", "");
        bool quit = false;
        Application.quitting += () => quit = true;
        Restart(false);
        screen = StartedGame.Until("MessageBoxUIBehavior");
        Assert.Contains("帐号登录失败，原因：登录凭证过期！", screen);
        Do("click MessageBoxUIBehavior/Buttons0 OnBtn1");
        Assert.True(quit);
    }

    [Fact]
    public void SettingsRenameRedeemAndQuit()
    {
        PhoneLogin("13900000040");
        CreateRole("旧名");
        StartedGame.Until(A);
        Assert.Contains(T + "/NameLabel \"旧名\"", Do("click " + A + "/SettingButton OnBtnSetting"));
        Do("click " + T + "/SetNameButton OnBtnSetName");
        Assert.Contains("昵称不能为空哦亲~！", Do("click InputBoxUIBehavior/OkButton OnBtnOk"));
        Do("click " + T + "/SetNameButton OnBtnSetName");
        Do("set InputBoxUIBehavior/Input 新名");
        Do("click InputBoxUIBehavior/OkButton OnBtnOk");
        Assert.Contains(T + "/NameLabel \"新名\"", StartedGame.Until("\"新名\""));
        Do("set " + T + "/SystemVolumnSlider1 0.25");
        Assert.Equal(0.25f, SoundManager.Instance.SystemVolumn);
        Do("set " + T + "/ExchangeCodeInput WELCOME");
        Do("click " + T + "/ExchangeButton OnBtnUseExchangeCode " + T + "/ExchangeCodeInput");
        Assert.Contains("兑换成功，获得钻石100", StartedGame.Until("兑换成功"));
        Assert.Equal(100, Role.Instance.RoleData.diamond);
        Do("click " + T + "/ExchangeButton OnBtnUseExchangeCode " + T + "/ExchangeCodeInput");
        Assert.Contains("兑换码已使用", StartedGame.Until("兑换码已使用"));
        bool quit = false;
        Application.quitting += () => quit = true;
        Do("click " + T + "/QuitButton OnBtnQuitGame");
        Assert.True(quit);
    }

    [Fact]
    public void EnterGamePutsTheRoleInTheTowerScene()
    {
        PhoneLogin("13900000050");
        CreateRole("进塔");
        StartedGame.Until(A);
        Do("click " + A + "/EnterGameButton OnBtnEnterGame");
        for (int i = 0; i < 50 && GameSceneManager.instance.CurSceneId != (int)SceneId.Game; i++)
        {
            Host.Execute("wait 1");
        }
        Assert.True(RoleMagicTower.Instance == null || RoleMagicTower.Instance.IsInMagicTowerScene);
        Assert.True(Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene);
        Assert.DoesNotContain(L, TextScreen.Render());
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
        Assert.Contains(L, Do("wait 1"));
    }

    [Fact]
    public void RoleListRefusedShowsItsNotice()
    {
        Restart();
        Singleton<LoginLogic>.instance.openId = null;
        Do("click " + P + " Login");
        Assert.Contains("获取角色列表失败", StartedGame.Until("MessageBoxUIBehavior"));
        Do("click MessageBoxUIBehavior/Buttons0 OnBtn1");
    }

    [Fact]
    public void AdditiveSceneRunsTheCallbackWhenItsLogicStarts()
    {
        int runs = 0;
        LoginAdditiveSceneLogic.loadSceneAdditive(3, () => runs++);
        Do("wait 1");
        Assert.Equal(0, runs);
        Do("open LoginAdditiveSceneLogic");
        Assert.Equal(1, runs);
    }
}
