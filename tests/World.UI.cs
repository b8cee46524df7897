/*
 * Builds test UI: Ui makes a named object under the given parent, or the scene root when none is
 * given, with a RectTransform and the requested component, active or not as asked; HUD uses it to
 * assemble a UIControl whose button and popups start hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class World
{
	public T Ui<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		GameObject go = Make(name, parent);
		go.AddComponent<RectTransform>();
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The HUD ("UIControl") with its building button, field popup and newspaper, all hidden.
	/// </summary>
	public UIControl HUD()
	{
		UIControl hud = Ui<UIControl>("UIControl");
		hud.buildingButton = Ui<Button>("BuildingButton", hud.transform, false);
		// The popups are stored as plain GameObjects, so they are made with Make and hidden by
		// hand; their children stay active and show once a popup is shown.
		hud.fieldPopup = Make("FieldPopup", hud.transform);
		hud.fieldPopup.SetActive(false);
		hud.fieldPrice = Ui<Text>("FieldPrice", hud.fieldPopup.transform);
		hud.fieldBuyButton = Ui<Button>("FieldBuy", hud.fieldPopup.transform);
		hud.newspaperPopup = Make("Newspaper", hud.transform);
		hud.newspaperPopup.SetActive(false);
		hud.newspaperText = Ui<Text>("NewspaperText", hud.newspaperPopup.transform);
		hud.newspaperUpgradeButton = Ui<Button>("NewspaperUpgrade", hud.newspaperPopup.transform);
		return hud;
	}
}
