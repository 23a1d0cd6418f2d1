/*
 * Package window that shows the diamond balance and keeps it current through E_MoneyChanged while
 * enabled. It also offers a redeem-code flow.
 */
using FrameWork;

class MagicTowerPackageUIBehavior:UIBehavior
{
	public UILabel DiamondLabel;
	public UnityEngine.GameObject DiamondPanel;

	void OnEnable()
	{
		DiamondLabel.text = "" + Role.Instance.RoleData.diamond;
		// The diamond panel shows only when VK_check_version equals 0; when the variable is unset,
		// the fallback -1 hides it.
		DiamondPanel.SetActive(VariableSystem.Get<int>(VariableKey.VK_check_version,-1) == 0);

		EventManager.RegisterEventHandler<E_MoneyChanged>(OnMoneyChanged);
	}

	void OnDisable()
	{
		EventManager.RemoveEventHandler<E_MoneyChanged>(OnMoneyChanged);
	}

	public static void Show()
	{
		ShowUIImp<MagicTowerPackageUIBehavior>();
	}
	
	void OnMoneyChanged(E_MoneyChanged evt)
	{
		DiamondLabel.text = "" + Role.Instance.RoleData.diamond;
	}

	public void OnBtnDiamond(){
		// Confirming opens an input box, and its text goes straight to useExchangeCode.
		EventManager.DispatchEvent(new E_PopUpConfirm("输入兑换码可以获取钻石，兑换码可以通过添加微信sample_wx_id获取，是否继续？", () => {
			EventManager.DispatchEvent(new E_ShowInputBox("输入", 10, (string code) => {
				RoleInfo.Instance.useExchangeCode(code);
			}, "请输入兑换码"));
		}));
    }
}
