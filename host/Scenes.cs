using UnityEngine;

/// <summary>
/// The game's scenes as the host and the tests build them: a main camera plus one object
/// carrying the scene's controller (the scenes' other objects were placed in the editor).
/// </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
		Register<MainMenuController>("MainMenu");
		Register<SlotMachine>("SlotMachine");
		Register<Shop3Controller>("ShopScreen3");
		Register<UpgradeShopController>("UpgradeShop");
		Register<ShopGameController>("ShopScreen2");
		Register<StartScreenGameContoller>("StartScreen");
	}

	static void Register<T>(string name) where T : Component
	{
		Engine.RegisterScene(name, () => {
			Engine.CreateMainCamera();
			new GameObject(name).AddComponent<T>();
		});
	}
}
