/*
 * The game's start: builds the first scene (the main menu and its managers, linked as the scene
 * links them), shows the main menu and hands control to the engine's frame loop.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameStart
{
    public const string _mainMenuScene = "MainMenu";

    public static void Main(string[] _args)
    {
        Init_Game();
        EngineLoop.Run(Console.In);
    }

    public static void Init_Game()
    {
        SceneManager.RegisterScene(_mainMenuScene, 0, Build_MainMenuScene);
        SceneManager.LoadScene(_mainMenuScene);
        MainMenuManager._current.Set_MenuCondition(0);
    }

    // An object is made inactive, its components added and linked, then it is activated (Awake runs then).
    private static T New_Object<T>(string _name, Transform _parent = null) where T : Component
    {
        GameObject _obj = new GameObject(_name);
        _obj.SetActive(false);
        if (_parent)
            _obj.transform.SetParent(_parent, false);
        return _obj.AddComponent<T>();
    }

    private static GameObject New_Group(string _name, Transform _parent)
    {
        GameObject _obj = new GameObject(_name);
        _obj.transform.SetParent(_parent, false);
        return _obj;
    }

    // A window: hidden at rectValue[0], shown at rectValue[1].
    private static MenuElement New_MenuElement(string _name, Transform _parent)
    {
        MenuElement _element = New_Object<MenuElement>(_name, _parent);
        _element.menuRect = _element.gameObject.AddComponent<RectTransform>();
        _element._canvasGroup = _element.gameObject.AddComponent<CanvasGroup>();
        _element.rectValue = new Vector2[] { new Vector2(0f, -1080f), Vector2.zero };
        _element.gameObject.SetActive(true);
        return _element;
    }

    private static void Build_MainMenuScene()
    {
        GameManager _gameManager = New_Object<GameManager>("_GameManager");
        _gameManager._statLogics = _gameManager.gameObject.AddComponent<StatLogics>();
        _gameManager._statLogics._itemRarityColors = new Color[Enum.GetValues(typeof(ItemRarity)).Length];
        _gameManager.gameObject.SetActive(true);

        MapInstancingManager _mapInstancingManager = New_Object<MapInstancingManager>("_MapInstancingManager");
        _mapInstancingManager.gameObject.SetActive(true);

        AtlyssNetworkManager _networkManager = New_Object<AtlyssNetworkManager>("_NetworkManager");
        _networkManager._mapInstanceManager = _mapInstancingManager;
        _networkManager.gameObject.SetActive(true);

        ProfileDataManager _profileDataManager = New_Object<ProfileDataManager>("_ProfileDataManager");
        _profileDataManager.gameObject.SetActive(true);

        Camera _camera = New_Object<Camera>("_MainMenuCamera");
        _camera.gameObject.tag = "MainCamera";
        _camera.gameObject.SetActive(true);

        MainMenuManager _mainMenu = New_Object<MainMenuManager>("_MainMenuManager");
        Transform _menuRoot = _mainMenu.transform;
        _mainMenu._mainMenuCamera = _camera;
        _mainMenu._mainMenuParentObject = New_Group("_mainMenuParent", _menuRoot);
        _mainMenu._mainMenuCanvasObject = New_Group("_mainMenuCanvas", _mainMenu._mainMenuParentObject.transform);
        _mainMenu._mainMenuSelectionBarObject = New_Group("_mainMenuSelectionBar", _mainMenu._mainMenuCanvasObject.transform);
        _mainMenu._versionDisplayText = New_Group("_versionDisplayText", _mainMenu._mainMenuCanvasObject.transform).AddComponent<Text>();
        _mainMenu._inGameUIObject = New_Group("_inGameUI", _menuRoot);
        _mainMenu._inGameMenuUIObject = New_Group("_inGameMenuUI", _menuRoot);
        _mainMenu._characterMenuParentObject = New_Group("_characterMenuParent", _menuRoot);
        _mainMenu._characterSelectUIObject = New_Group("_characterSelectUI", _mainMenu._characterMenuParentObject.transform);
        _mainMenu._characterCreationUIObject = New_Group("_characterCreationUI", _mainMenu._characterMenuParentObject.transform);
        _mainMenu._serverMaxConnectionsInput.text = "4";

        // The character screens stay inactive until the menu switches to them.
        _mainMenu._characterSelectManager = New_Object<CharacterSelectManager>("_characterSelectManager", _mainMenu._characterSelectUIObject.transform);
        _mainMenu._characterSelectManager._mainMenuManager = _mainMenu;
        _mainMenu._characterSelectManager.gameObject.SetActive(true);
        _mainMenu._characterCreationManager = New_Object<CharacterCreationManager>("_characterCreationManager", _mainMenu._characterCreationUIObject.transform);
        _mainMenu._characterCreationManager.gameObject.SetActive(true);
        _mainMenu._characterSelectUIObject.SetActive(false);
        _mainMenu._characterCreationUIObject.SetActive(false);
        _mainMenu.gameObject.SetActive(true);

        SettingsManager _settingsManager = New_Object<SettingsManager>("_SettingsManager");
        _settingsManager._settingsMenuElement = New_MenuElement("_settingsMenu", _settingsManager.transform);
        _settingsManager.gameObject.SetActive(true);
    }
}
