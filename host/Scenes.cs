using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes of the game, as a short table and one wiring routine instead of scene files.
/// Scene "Logo" holds Logo and its animators; scene "MainView" holds one GameObject for every
/// other scene component of the game. Each serialized field is set the way the scene sets it:
/// a scene component of that type where there is one, else a new placeholder object; prefabs are
/// inactive templates.
/// </summary>
public static class Scenes
{
	// Components that are not in MainView: other scenes, and prefabs that the scripts clone.
	static readonly string[] NotInMainView = { "Logo", "ReloadMainView", "GageControl", "MoveControl", "HeroHitControl", "EnemyAttackControl",
		"ItemThrow", "CoinEffect", "PowerUpControl" };
	static readonly string[] PrefabTypes = { "AccessoryListViewCell", "RankCell" };
	// Components that each field holding one gets its own copy of (labels, background layers).
	static readonly string[] PerField = { "ShadowText", "BackgroundScroll" };
	// Fields that hold the same object as another field: "Type.field" -> "Type.field".
	static readonly Dictionary<string, string> Same = new Dictionary<string, string>
	{
		["TournamentControl.TournamentUI"] = "StageControl.TournamentUI",
		["StageControl.StageChangeBackground"] = "BackgroundScrollControl.StageImageChangeData",
	};

	// Created first, so they wake first: the popup service and the data that the others use in Awake and OnEnable.
	static readonly string[] WakeFirst = { "PopUpControl", "SaveData", "SecureData", "SecureControl", "ItemData", "GameControl", "IAPControl", "VungleController", "HeroControl" };

	// Repeated children: type -> (owner field that holds them, count).
	static readonly Dictionary<string, (string owner, int count)> Repeated = new Dictionary<string, (string, int)>
	{
		["FairyCell"] = ("FairyPanelControl.CellContainer", 10),
		["ManagerCostumeCell"] = ("ManagerCostumeScrollView.CellContainer", 14),
		["HeroTypeCell"] = ("EquipScrollView", 8),
		["BackgroundTheme"] = ("BackgroundScrollControl.ThemeObject", 100),
		["AccessoryGetBtn"] = ("AccessoryManager.AccessoryView", 4), ["ACSwapToggle"] = ("ACSwapToggleControl", 3),
		["Ac_ToggleItem"] = ("Ac_ToggleControl", 3), ["AccessoryEquipBtn"] = ("AccessoryEquipControl", 4),
		["ManagerCostumeUnit"] = ("ManagerCostumeControl", 14), ["AccessoryMergeCell"] = ("AccessoryMergeControl.cellsPanel", 2),
		["AcRepairCell"] = ("AcRepairControl.RepairExplainObject", 5),
		["TournamentToggleItem"] = ("TournamentControl", 3), ["EquipUpgradeCell"] = ("EquipPanelControl", 2),
		["BerserkBtn"] = ("StageControl", 3), ["TournamentQuestCell"] = ("TournamentQuestControl", 3),
	};

	// Engine components that a scene component finds on its own GameObject.
	static readonly Dictionary<string, Type[]> With = new Dictionary<string, Type[]>
	{
		["HeroControl"] = new[] { typeof(Animator) }, ["SlaveControl"] = new[] { typeof(Animator) },
		["ACSwapToggle"] = new[] { typeof(Toggle) }, ["Ac_ToggleItem"] = new[] { typeof(Toggle) },
		["TournamentToggleItem"] = new[] { typeof(Toggle) }, ["BackgroundItem"] = new[] { typeof(SpriteRenderer) },
		["ParticleLayerSetting"] = new[] { typeof(SpriteRenderer) },
	};

	static readonly Dictionary<string, string> Tags = new Dictionary<string, string>
	{
		["HeroControl"] = "Hero", ["EnemyControl"] = "Enemy", ["SlaveControl"] = "Slave",
	};

	// Where the world objects stand; the hero walks right to the "Target" point before the enemy.
	static readonly Dictionary<string, Vector3> Positions = new Dictionary<string, Vector3>
	{
		["HeroControl"] = new Vector3(-3f, 0f, 0f), ["EnemyControl"] = new Vector3(3f, 0f, 0f),
		["SlaveControl"] = new Vector3(0f, -1f, 0f), ["FariyEffectControl"] = new Vector3(0.5f, -0.5f, 0f),
	};

	// Array sizes by "Type.field" or by field name; arrays of scene components hold all of them.
	static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
	{
		["AcSprites"] = 50, ["ItemImages"] = 19, ["ItemPopUpImages"] = 19, ["PetImages"] = 10,
		["IconImages"] = 10, ["Effects"] = 5,
		["ACSetNameImgs"] = 3, ["PowerUpControl.sprites"] = 4, ["RankScrollControl.cells"] = 0,
	};
	const int DefaultSize = 10;

	// Prefab GameObject fields: "Type.field" -> the components of the template ("tag:X" its tag, "scale:x" its size).
	static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>
	{
		["ItemThrowPool.ItemThrowPrefab"] = new[] { "ItemThrow", "tag:Item", "scale:0.3" },
		["DamageTextPool.DamageTextPrefab"] = new[] { "Text" },
		["PowerUpPool.PowerUpPrefab"] = new[] { "PowerUpControl" },
		["CoinPool.CoinPrefab"] = new[] { "CoinEffect" },
	};

	// Transform fields that are fixed points of the world, not children: "Type.field" -> position.
	static readonly Dictionary<string, Vector3> Points = new Dictionary<string, Vector3>
	{
		["StageControl.EnemySpawnPoint"] = new Vector3(3f, 0f, 0f), ["SlaveControl.SlaveSide"] = new Vector3(0f, -1f, 0f),
		["EnemyControl.DropPoint"] = new Vector3(0.6f, -1f, 0f),
	};

	// Placeholder GameObjects ("Type.field") and scene objects ("Type") that the scene keeps hidden
	// until the scripts or the player open them (the hero-type scroll view's cells play no show).
	static readonly string[] Hidden = { "EquipScrollView", "StageControl.TournamentUI", "NewsControl.Notification", "StageControl.Logo",
		"StageControl.LogoEffect", "TimeTravel.TimeTravelUI", "TimeTravel.Cover", "PurchaseEvent.EventView",
		"StageControl.BossTypoEffect", "StageControl.EndingCredit", "BackgroundScrollControl.StageImageChangeData",
		"TournamentControl.PauseGameObject", "TournamentControl.CoverObject", "TournamentControl.TournamentResultsTransform",
		"TournamentLeftTime.TournamentStartTransform", "TournamentTimer.TimerObject", "CheckFairyTime.AddedFairyGold" };

	// Plain values set in the scene: "Type.field" -> value.
	static readonly Dictionary<string, object> Values = new Dictionary<string, object>
	{
		["AccessoryControl.AcColorType"] = new[] { Color.white, Color.red, Color.blue },
		["AccessoryExplain.GradeTextColor"] = new[] { Color.white, Color.green, Color.blue, Color.red, Color.yellow },
		["AcRepairControl.GradeTextColor"] = new[] { Color.white, Color.green, Color.blue, Color.red, Color.yellow },
	};

	// Values of repeated components, one per copy: "Type.field" -> values in creation order.
	static readonly Dictionary<string, object[]> Each = new Dictionary<string, object[]>
	{
		["AccessoryGetBtn.sort"] = new object[] { AccessoryGetBtn.BtnSort.LowFairyStone, AccessoryGetBtn.BtnSort.LowTimeStone,
			AccessoryGetBtn.BtnSort.HighFairyStone, AccessoryGetBtn.BtnSort.HighTimeStone },
		["ACSwapToggle.AcSwapType"] = new object[] { 0, 1, 2 },
		["ManagerCostumeUnit.costume"] = Enum.GetValues(typeof(ManagerCostumeData.ManagerCostume)).Cast<object>().ToArray(),
		["TournamentToggleItem.sort"] = Enum.GetValues(typeof(TournamentToggleItem.TmSort)).Cast<object>().ToArray(),
		["Ac_ToggleItem.sort"] = new object[] { Ac_ToggleItem.ToggleSort.showHero, Ac_ToggleItem.ToggleSort.getAccessory,
			Ac_ToggleItem.ToggleSort.mergeAccessory },
		["EquipUpgradeCell.upgradeType"] = new object[] { EquipUpgradeCell.UpTypeWithItem.equip, EquipUpgradeCell.UpTypeWithItem.deal },
		["BerserkBtn.potionType"] = new object[] { BerserkBtn.PotionType.Berserk, BerserkBtn.PotionType.HpPotion1, BerserkBtn.PotionType.HpPotion2 },
		["TournamentQuestCell.quest"] = Enum.GetValues(typeof(TournamentQuestControl.QuestSort)).Cast<object>().ToArray(),
	};

	static readonly List<Component> scene = new List<Component>();
	static readonly Dictionary<string, object> made = new Dictionary<string, object>();
	static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
	static GameObject prefabRoot;

	public static void Register()
	{
		EngineHost.RegisterScene("Logo", BuildLogo);
		EngineHost.RegisterScene("MainView", BuildMainView);
	}

	static Type GameType(string name)
	{
		return typeof(SaveData).Assembly.GetType(name);
	}

	static void Begin(string sceneName)
	{
		EngineHost.Log("[scene] " + sceneName);
		scene.Clear();
		templates.Clear();
		made.Clear();
		prefabRoot = new GameObject("Prefabs");
		prefabRoot.SetActive(false);
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
	}

	static void BuildLogo()
	{
		Begin("Logo");
		var logo = new GameObject("Logo");
		scene.Add(logo.AddComponent<Logo>());
		logo.AddComponent<Animator>().enabled = false;
		logo.AddComponent<LogoClip>();
		Wire(scene[0]);
		((Logo)scene[0]).LogoAnim = logo.GetComponent<Animator>();
	}

	static void BuildMainView()
	{
		Begin("MainView");
		var types = typeof(SaveData).Assembly.GetTypes()
			.Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && !t.IsAbstract && !t.IsGenericType
				&& !NotInMainView.Contains(t.Name) && !PrefabTypes.Contains(t.Name) && !PerField.Contains(t.Name))
			.OrderBy(t => Array.IndexOf(WakeFirst, t.Name) is int i && i >= 0 ? i : WakeFirst.Length)
			.ThenBy(t => t.Name, StringComparer.Ordinal);
		foreach (Type t in types)
		{
			int count = Repeated.TryGetValue(t.Name, out var r) ? r.count : 1;
			for (int n = 0; n < count; n++)
			{
				var go = new GameObject(count > 1 ? t.Name + n : t.Name);
				if (Tags.TryGetValue(t.Name, out string tag))
					go.tag = tag;
				foreach (Type with in With.TryGetValue(t.Name, out Type[] w) ? w : Type.EmptyTypes)
					go.AddComponent(with);
				if (Positions.TryGetValue(t.Name, out Vector3 position))
					go.transform.position = position;
				go.SetActive(!Hidden.Contains(t.Name));
				scene.Add(go.AddComponent(t));
			}
		}
		var target = new GameObject("Target") { tag = "Target" };
		target.transform.SetParent(scene.First(c => c.GetType().Name == "EnemyControl").transform, false);
		target.transform.localPosition = new Vector3(-1f, 0f, 0f);
		foreach (Component c in scene.ToArray())
			Wire(c);
		foreach (var pair in Repeated)
		{
			string[] owner = pair.Value.owner.Split('.');
			Component o = scene.First(c => c.GetType().Name == owner[0]);
			object holder = owner.Length > 1 ? o.GetType().GetField(owner[1]).GetValue(o) : o;
			Transform parent = holder is GameObject g ? g.transform : ((Component)holder).transform;
			foreach (Component c in scene.Where(c => c.GetType().Name == pair.Key))
				c.transform.SetParent(parent, false);
		}
	}

	static IEnumerable<FieldInfo> SerializedFields(Type type)
	{
		for (Type t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(HideInInspector))
					&& !f.IsInitOnly && !f.IsNotSerialized)
					yield return f;
	}

	static void Wire(Component c)
	{
		string typeName = c.GetType().Name;
		foreach (FieldInfo f in SerializedFields(c.GetType()))
		{
			string key = typeName + "." + f.Name;
			if (Values.TryGetValue(key, out object value))
			{
				f.SetValue(c, value);
				continue;
			}
			if (Each.TryGetValue(key, out object[] each))
			{
				f.SetValue(c, each[scene.Where(s => s.GetType() == c.GetType()).ToList().IndexOf(c)]);
				continue;
			}
			Type ft = f.FieldType;
			Type element = ft.IsArray ? ft.GetElementType()
				: ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
			if (element != null && IsWired(element))
			{
				var items = element.IsSubclassOf(typeof(MonoBehaviour)) && scene.Any(s => element.IsInstanceOfType(s))
					? scene.Where(s => element.IsInstanceOfType(s)).Cast<object>().ToList()
					: Enumerable.Range(0, Sizes.TryGetValue(key, out int n) || Sizes.TryGetValue(f.Name, out n) ? n : DefaultSize)
						.Select(i => Make(c, element, f.Name + i, key)).ToList();
				if (ft.IsArray)
				{
					Array array = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++)
						array.SetValue(items[i], i);
					f.SetValue(c, array);
				}
				else
				{
					var list = (IList)Activator.CreateInstance(ft);
					foreach (object item in items)
						list.Add(item);
					f.SetValue(c, list);
				}
			}
			else if (IsWired(ft) && f.GetValue(c) == null)
				f.SetValue(c, Make(c, ft, f.Name, key));
			// Like Unity's serializer: a field of a [Serializable] class of the game holds a default instance.
			else if (ft.IsClass && ft.IsSerializable && ft.Assembly == c.GetType().Assembly && !typeof(Delegate).IsAssignableFrom(ft)
				&& f.GetValue(c) == null)
				f.SetValue(c, Activator.CreateInstance(ft));
		}
	}

	static bool IsWired(Type t)
	{
		return t == typeof(GameObject) || t == typeof(Sprite) || t.IsSubclassOf(typeof(Component));
	}

	/// <summary>The value of one field: a scene component, a template or a new placeholder.</summary>
	static object Make(Component owner, Type type, string name, string key)
	{
		key = Same.TryGetValue(key, out string same) ? same : key;
		if (made.TryGetValue(key, out object shared))
			return shared;
		object value = MakeNew(owner, type, name, key);
		if (Same.ContainsValue(key))
			made[key] = value;
		return value;
	}

	static object MakeNew(Component owner, Type type, string name, string key)
	{
		if (type == typeof(Sprite))
			return new Sprite();
		if (type == typeof(GameObject))
		{
			if (Prefabs.TryGetValue(key, out string[] parts))
				return Template(key, parts);
			GameObject placeholder = Child(owner, name);
			placeholder.SetActive(!Hidden.Contains(key));
			return placeholder;
		}
		if (type.Assembly == owner.GetType().Assembly)
		{
			if (PrefabTypes.Contains(type.Name))
				return Template(type.Name, new[] { type.Name }).GetComponent(type);
			Component found = scene.FirstOrDefault(s => type.IsInstanceOfType(s));
			if (found != null && !PerField.Contains(type.Name))
				return found;
		}
		if (type == typeof(Transform) && Points.TryGetValue(key, out Vector3 point))
			return new GameObject(name) { transform = { position = point } }.transform;
		if (type == typeof(Transform))
		{
			GameObject placeholder = Child(owner, name);
			placeholder.SetActive(!Hidden.Contains(key));
			return placeholder.transform;
		}
		if (type == typeof(RectTransform))
			return Child(owner, name).GetComponent<RectTransform>();
		Type concrete = type == typeof(Renderer) ? typeof(SpriteRenderer)
			: type == typeof(Collider2D) ? typeof(BoxCollider2D)
			: type == typeof(Graphic) ? typeof(Image) : type;
		if (concrete.IsAbstract)
			return null;
		Component component = Child(owner, name).AddComponent(concrete);
		if (concrete.Assembly == owner.GetType().Assembly)
		{
			if (!PerField.Contains(concrete.Name))
				scene.Add(component);
			Wire(component);
		}
		return component;
	}

	static GameObject Child(Component owner, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(owner.transform, false);
		return go;
	}

	/// <summary>An inactive template: a prefab that the scripts clone.</summary>
	static GameObject Template(string key, string[] parts)
	{
		if (templates.TryGetValue(key, out GameObject t))
			return t;
		t = new GameObject(key);
		t.transform.SetParent(prefabRoot.transform, false);
		templates[key] = t;
		foreach (string part in parts)
		{
			if (part.StartsWith("tag:"))
			{
				t.tag = part.Substring(4);
				continue;
			}
			if (part.StartsWith("scale:"))
			{
				t.transform.localScale = Vector3.one * float.Parse(part.Substring(6), System.Globalization.CultureInfo.InvariantCulture);
				continue;
			}
			Type type = GameType(part) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + part)
				?? typeof(Text).Assembly.GetType("UnityEngine.UI." + part);
			Component c = t.AddComponent(type);
			if (type.Assembly == typeof(SaveData).Assembly)
				Wire(c);
		}
		return t;
	}
}

/// <summary>
/// The logo clip of scene Logo: once the Animator on this object is enabled and its clip has
/// played, the clip's animation events call Logo's Login and GoNextView.
/// </summary>
public class LogoClip : MonoBehaviour
{
	public float ClipLength = 2f;
	float played;

	void Update()
	{
		if (!GetComponent<Animator>().enabled || played < 0f)
			return;
		played += Time.deltaTime;
		if (played >= ClipLength)
		{
			played = -1f;
			SendMessage("Login");
			SendMessage("GoNextView");
		}
	}
}
