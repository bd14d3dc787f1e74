/*
 * Builds the table that maps each serializable Type to the ES2Type object that writes and reads
 * it, and defines serializers for a set of game types. ES2Init runs Init from Awake. Init replaces
 * ES2TypeManager.types with a fresh dictionary, fills it, then sets ES2.initialised, and Start
 * removes the hosting GameObject. Each ES2UserType_ class has a Write method and two Read
 * overloads. Write emits selected fields in a fixed sequence. Read(reader, object) assigns them
 * back in that same sequence. Read(reader) first obtains an instance and then hands it to the
 * two-argument overload.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ExecuteInEditMode makes Awake and Start run in the editor outside play mode too, so the table is
/// built there as well as in a running player.
/// </summary>
[ExecuteInEditMode]
public class ES2Init : MonoBehaviour
{
#region ES2 Init Type Manager
	/// <summary>
	/// Awake runs before this object's Start, so Init has finished before the GameObject is
	/// removed; Init is static, so the table it builds does not depend on this component surviving.
	/// </summary>
	public void Awake (){
		Init();
	}
	
	/// <summary>
	/// The object exists only to trigger Init. Removing it here does not undo the registration,
	/// because the dictionary is held by the static ES2TypeManager.types rather than by this
	/// instance.
	/// </summary>
	public void Start()
	{
		// Application.isEditor is true in the editor both in and out of play mode, so every editor
		// run takes the DestroyImmediate branch. Unity rejects Destroy in edit mode, which is why
		// the branches differ; in a built player, Destroy defers removal to the end of the frame.
		if(Application.isEditor){
			DestroyImmediate(this.gameObject);
		}
		else{
		      Destroy(this.gameObject);
		}
		
	}

	/// <summary>
	/// Rebuilds the registry from scratch: entries placed in ES2TypeManager.types before this call
	/// are lost, because the dictionary is replaced rather than cleared. Entries go in through the
	/// indexer, so a type listed twice would keep its last serializer instead of throwing as
	/// Dictionary.Add would.
	/// </summary>
	public static void Init(){
		ES2TypeManager.types = new Dictionary<Type, ES2Type>();
		ES2TypeManager.types[typeof(Vector2)] = new ES2_Vector2();
		ES2TypeManager.types[typeof(Vector3)] = new ES2_Vector3();
		ES2TypeManager.types[typeof(Vector4)] = new ES2_Vector4();
		ES2TypeManager.types[typeof(Texture2D)] = new ES2_Texture2D();
		ES2TypeManager.types[typeof(Quaternion)] = new ES2_Quaternion();
		ES2TypeManager.types[typeof(Mesh)] = new ES2_Mesh();
		ES2TypeManager.types[typeof(Color)] = new ES2_Color();
		ES2TypeManager.types[typeof(Color32)] = new ES2_Color32();
		ES2TypeManager.types[typeof(Material)] = new ES2_Material();
		ES2TypeManager.types[typeof(Rect)] = new ES2_Rect();
		ES2TypeManager.types[typeof(Bounds)] = new ES2_Bounds();
		ES2TypeManager.types[typeof(Transform)] = new ES2_Transform();
		ES2TypeManager.types[typeof(BoxCollider)] = new ES2_BoxCollider();
		ES2TypeManager.types[typeof(CapsuleCollider)] = new ES2_CapsuleCollider();
		ES2TypeManager.types[typeof(SphereCollider)] = new ES2_SphereCollider();
		ES2TypeManager.types[typeof(MeshCollider)] = new ES2_MeshCollider();
		// Primitive types and string each get their own key; Dictionary keys match by exact Type,
		// so int, uint, long and the rest cannot share one entry.
		ES2TypeManager.types[typeof(bool)] = new ES2_bool();
		ES2TypeManager.types[typeof(byte)] = new ES2_byte();
		ES2TypeManager.types[typeof(char)] = new ES2_char();
		ES2TypeManager.types[typeof(decimal)] = new ES2_decimal();
		ES2TypeManager.types[typeof(double)] = new ES2_double();
		ES2TypeManager.types[typeof(float)] = new ES2_float();
		ES2TypeManager.types[typeof(int)] = new ES2_int();
		ES2TypeManager.types[typeof(long)] = new ES2_long();
		ES2TypeManager.types[typeof(short)] = new ES2_short();
		ES2TypeManager.types[typeof(string)] = new ES2_string();
		ES2TypeManager.types[typeof(uint)] = new ES2_uint();
		ES2TypeManager.types[typeof(ulong)] = new ES2_ulong();
		ES2TypeManager.types[typeof(ushort)] = new ES2_ushort();
		// typeof(Enum) is one key of its own, distinct from concrete enum types such as HideFlags
		// or KeyCode, which have no entries in this list.
		ES2TypeManager.types[typeof(Enum)] = new ES2_Enum();
		ES2TypeManager.types[typeof(Matrix4x4)] = new ES2_Matrix4x4();
		ES2TypeManager.types[typeof(BoneWeight)] = new ES2_BoneWeight();
		ES2TypeManager.types[typeof(sbyte)] = new ES2_sbyte();
		ES2TypeManager.types[typeof(GradientAlphaKey)] = new ES2_GradientAlphaKey();
		ES2TypeManager.types[typeof(GradientColorKey)] = new ES2_GradientColorKey();
		ES2TypeManager.types[typeof(Gradient)] = new ES2_Gradient();
		ES2TypeManager.types[typeof(Sprite)] = new ES2_Sprite();
		ES2TypeManager.types[typeof(ES2AutoSaveManager)] = new ES2_ES2AutoSaveManager();
		ES2TypeManager.types[typeof(DateTime)] = new ES2_DateTime();
		ES2TypeManager.types[typeof(PolygonCollider2D)] = new ES2_PolygonCollider2D();
		ES2TypeManager.types[typeof(object)] = new ES2_object();
		ES2TypeManager.types[typeof(Texture)] = new ES2_Texture();
		// From here on, each key is the same Type its serializer passes to the ES2Type base
		// constructor, e.g. typeof(BlockDraggable) both here and in ES2UserType_BlockDraggable.
		ES2TypeManager.types[typeof(BlockDraggable)] = new ES2UserType_BlockDraggable();
		ES2TypeManager.types[typeof(BlockIconSaveValues)] = new ES2UserType_BlockIconSaveValues();
		ES2TypeManager.types[typeof(BotSaveValues)] = new ES2UserType_BotSaveValues();
		ES2TypeManager.types[typeof(ChangeXBlock)] = new ES2UserType_ChangeXBlock();
		ES2TypeManager.types[typeof(CodeBlockCodeHolder)] = new ES2UserType_CodeBlockCodeHolder();
		ES2TypeManager.types[typeof(CodeBlockCollect)] = new ES2UserType_CodeBlockCollect();
		ES2TypeManager.types[typeof(CodeBlockDrag)] = new ES2UserType_CodeBlockDrag();
		ES2TypeManager.types[typeof(CodeBlockLoad)] = new ES2UserType_CodeBlockLoad();
		ES2TypeManager.types[typeof(CodePanelCode)] = new ES2UserType_CodePanelCode();
		ES2TypeManager.types[typeof(CodePanelSetUp)] = new ES2UserType_CodePanelSetUp();
		ES2TypeManager.types[typeof(CollectBlockSaveValues)] = new ES2UserType_CollectBlockSaveValues();
		ES2TypeManager.types[typeof(CollectViolumSaveValues)] = new ES2UserType_CollectViolumSaveValues();
		ES2TypeManager.types[typeof(DragAndSnap)] = new ES2UserType_DragAndSnap();
		ES2TypeManager.types[typeof(GenerateCodePanel)] = new ES2UserType_GenerateCodePanel();
		ES2TypeManager.types[typeof(MovingPlatform)] = new ES2UserType_MovingPlatform();
		ES2TypeManager.types[typeof(MovingPlatformSaveValues)] = new ES2UserType_MovingPlatformSaveValues();
		ES2TypeManager.types[typeof(MyCollisions)] = new ES2UserType_MyCollisions();
		ES2TypeManager.types[typeof(ObjectGrabber)] = new ES2UserType_ObjectGrabber();
		ES2TypeManager.types[typeof(ObjectHolder)] = new ES2UserType_ObjectHolder();
		ES2TypeManager.types[typeof(ObjectPanelScript)] = new ES2UserType_ObjectPanelScript();
		ES2TypeManager.types[typeof(ObjectSlotSaveValues)] = new ES2UserType_ObjectSlotSaveValues();
		ES2TypeManager.types[typeof(ObjectTutorialCollider)] = new ES2UserType_ObjectTutorialCollider();
		ES2TypeManager.types[typeof(PlayerInput)] = new ES2UserType_PlayerInput();
		ES2TypeManager.types[typeof(PlayerSaveValues)] = new ES2UserType_PlayerSaveValues();
		ES2TypeManager.types[typeof(PowerScript)] = new ES2UserType_PowerScript();
		ES2TypeManager.types[typeof(PrefabClick)] = new ES2UserType_PrefabClick();
		ES2TypeManager.types[typeof(ProgrammableObject)] = new ES2UserType_ProgrammableObject();
		ES2TypeManager.types[typeof(RespawnScript)] = new ES2UserType_RespawnScript();
		ES2TypeManager.types[typeof(SaveBlockClass)] = new ES2UserType_SaveBlockClass();
		ES2TypeManager.types[typeof(SavedCodeBlocks)] = new ES2UserType_SavedCodeBlocks();
		ES2TypeManager.types[typeof(SceneManagement)] = new ES2UserType_SceneManagement();
		ES2TypeManager.types[typeof(SceneManagerSaveValues)] = new ES2UserType_SceneManagerSaveValues();
		ES2TypeManager.types[typeof(ScreenshotSaveValues)] = new ES2UserType_ScreenshotSaveValues();
		ES2TypeManager.types[typeof(SimpleActiveSaveValues)] = new ES2UserType_SimpleActiveSaveValues();
		ES2TypeManager.types[typeof(SimpleMover)] = new ES2UserType_SimpleMover();
		ES2TypeManager.types[typeof(SimpleTrigger)] = new ES2UserType_SimpleTrigger();
		ES2TypeManager.types[typeof(SpawnPoint)] = new ES2UserType_SpawnPoint();
		// Types outside the global namespace are keyed by their qualified name, and their
		// serializer class names join the namespace parts without dots.
		ES2TypeManager.types[typeof(Spine.Unity.SkeletonAnimation)] = new ES2UserType_SpineUnitySkeletonAnimation();
		ES2TypeManager.types[typeof(Spine.Unity.SkeletonUtility)] = new ES2UserType_SpineUnitySkeletonUtility();
		ES2TypeManager.types[typeof(SwitchSaveValues)] = new ES2UserType_SwitchSaveValues();
		ES2TypeManager.types[typeof(TeleporterSaveValues)] = new ES2UserType_TeleporterSaveValues();
		ES2TypeManager.types[typeof(TriggerATutorial)] = new ES2UserType_TriggerATutorial();
		ES2TypeManager.types[typeof(TutorialSegment)] = new ES2UserType_TutorialSegment();
		ES2TypeManager.types[typeof(UnityEngine.Animator)] = new ES2UserType_UnityEngineAnimator();
		ES2TypeManager.types[typeof(UnityEngine.AudioSource)] = new ES2UserType_UnityEngineAudioSource();
		ES2TypeManager.types[typeof(UnityEngine.BoxCollider2D)] = new ES2UserType_UnityEngineBoxCollider2D();
		ES2TypeManager.types[typeof(UnityEngine.CanvasRenderer)] = new ES2UserType_UnityEngineCanvasRenderer();
		ES2TypeManager.types[typeof(UnityEngine.CharacterController)] = new ES2UserType_UnityEngineCharacterController();
		ES2TypeManager.types[typeof(UnityEngine.EventSystems.EventTrigger)] = new ES2UserType_UnityEngineEventSystemsEventTrigger();
		ES2TypeManager.types[typeof(UnityEngine.GameObject)] = new ES2UserType_UnityEngineGameObject();
		ES2TypeManager.types[typeof(UnityEngine.MeshFilter)] = new ES2UserType_UnityEngineMeshFilter();
		ES2TypeManager.types[typeof(UnityEngine.MeshRenderer)] = new ES2UserType_UnityEngineMeshRenderer();
		ES2TypeManager.types[typeof(UnityEngine.RectTransform)] = new ES2UserType_UnityEngineRectTransform();
		ES2TypeManager.types[typeof(UnityEngine.Rigidbody)] = new ES2UserType_UnityEngineRigidbody();
		ES2TypeManager.types[typeof(UnityEngine.Rigidbody2D)] = new ES2UserType_UnityEngineRigidbody2D();
		ES2TypeManager.types[typeof(UnityEngine.SpriteRenderer)] = new ES2UserType_UnityEngineSpriteRenderer();
		ES2TypeManager.types[typeof(UnityEngine.UI.AnimationTriggers)] = new ES2UserType_UnityEngineUIAnimationTriggers();
		ES2TypeManager.types[typeof(UnityEngine.UI.Button)] = new ES2UserType_UnityEngineUIButton();
		ES2TypeManager.types[typeof(UnityEngine.UI.ColorBlock)] = new ES2UserType_UnityEngineUIColorBlock();
		ES2TypeManager.types[typeof(UnityEngine.UI.Dropdown)] = new ES2UserType_UnityEngineUIDropdown();
		ES2TypeManager.types[typeof(UnityEngine.UI.GridLayoutGroup)] = new ES2UserType_UnityEngineUIGridLayoutGroup();
		ES2TypeManager.types[typeof(UnityEngine.UI.Image)] = new ES2UserType_UnityEngineUIImage();
		ES2TypeManager.types[typeof(UnityEngine.UI.Mask)] = new ES2UserType_UnityEngineUIMask();
		ES2TypeManager.types[typeof(UnityEngine.UI.Navigation)] = new ES2UserType_UnityEngineUINavigation();
		ES2TypeManager.types[typeof(UnityEngine.UI.ScrollRect)] = new ES2UserType_UnityEngineUIScrollRect();
		ES2TypeManager.types[typeof(UnityEngine.UI.Scrollbar)] = new ES2UserType_UnityEngineUIScrollbar();
		ES2TypeManager.types[typeof(UnityEngine.UI.SpriteState)] = new ES2UserType_UnityEngineUISpriteState();
		ES2TypeManager.types[typeof(UnityEngine.UI.Text)] = new ES2UserType_UnityEngineUIText();
		ES2TypeManager.types[typeof(UnityEngine.UI.Toggle)] = new ES2UserType_UnityEngineUIToggle();
		ES2TypeManager.types[typeof(ViolumFound)] = new ES2UserType_ViolumFound();
		ES2TypeManager.types[typeof(UnityEngine.AudioClip)] = new ES2_AudioClip();
		// LevelObjectSaveValues comes last, but position in this list does not affect lookups,
		// since the dictionary is keyed by Type alone.
		ES2TypeManager.types[typeof(LevelObjectSaveValues)] = new ES2UserType_LevelObjectSaveValues();
		// Set only after every assignment above has run, so a reader of this flag sees a complete
		// table. An exception from any serializer constructor above would leave it unset while the
		// dictionary is only partly filled.
		ES2.initialised = true;
	}
#endregion
}
/// <summary>
/// Stores only the three flags useGUILayout, enabled and hideFlags; any other state on a
/// BlockDraggable is neither written nor restored.
/// </summary>
public class ES2UserType_BlockDraggable : ES2Type
{
	/// <summary>
	/// Passing typeof(BlockDraggable) to the base ties this serializer to the same Type that Init
	/// uses as its dictionary key.
	/// </summary>
	public ES2UserType_BlockDraggable() : base(typeof(BlockDraggable)){}

	/// <summary>
	/// obj is cast without a check. Anything other than a BlockDraggable throws
	/// InvalidCastException, and null passes the cast but fails with NullReferenceException on the
	/// first field access.
	/// </summary>
	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (BlockDraggable)obj;
		writer.Write<bool>(instance.useGUILayout);
		writer.Write<bool>(instance.enabled);
		writer.Write<UnityEngine.HideFlags>(instance.hideFlags);
	}

	/// <summary>
	/// The instance comes from ES2Type.GetOrCreate rather than new. It is then filled through the
	/// two-argument Read, so both read paths share one field sequence.
	/// </summary>
	public override object Read(ES2Reader reader)
	{
		var instance = ES2Type.GetOrCreate<BlockDraggable>();
		Read(reader, instance);
		return instance;
	}

	/// <summary>
	/// Reads must follow Write exactly: bool, bool, HideFlags. Swapping the first two lines would
	/// put the saved enabled value into useGUILayout and the reverse, with no error, since both are
	/// bool.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		var instance = (BlockDraggable)c;
		instance.useGUILayout = reader.Read<bool>();
		instance.enabled = reader.Read<bool>();
		instance.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}

/// <summary>
/// BlockIconSaveValues is plain data: blockCount, countText and reserve, written as int, string,
/// int.
/// </summary>
public class ES2UserType_BlockIconSaveValues : ES2Type
{
	public ES2UserType_BlockIconSaveValues() : base(typeof(BlockIconSaveValues)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (BlockIconSaveValues)obj;
		writer.Write<int>(instance.blockCount);
		writer.Write<string>(instance.countText);
		writer.Write<int>(instance.reserve);
	}

	/// <summary>
	/// Built with new, like every SaveValues serializer in this file. The fresh object is then
	/// filled by the two-argument Read, and unserialized fields keep their constructor values.
	/// </summary>
	public override object Read(ES2Reader reader)
	{
		var instance = new BlockIconSaveValues();
		Read(reader, instance);
		return instance;
	}

	/// <summary>
	/// The two ints sit on either side of the string, so only this order keeps blockCount and
	/// reserve from trading values on load.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		var instance = (BlockIconSaveValues)c;
		instance.blockCount = reader.Read<int>();
		instance.countText = reader.Read<string>();
		instance.reserve = reader.Read<int>();
	}
}

/// <summary>
/// Stores a bot's position, scale and needsHack flag: two Vector3 values, then a bool.
/// </summary>
public class ES2UserType_BotSaveValues : ES2Type
{
	public ES2UserType_BotSaveValues() : base(typeof(BotSaveValues)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (BotSaveValues)obj;
		writer.Write<Vector3>(instance.botPosition);
		writer.Write<Vector3>(instance.botScale);
		writer.Write<bool>(instance.needsHack);
	}

	/// <summary>
	/// Same pattern as the other SaveValues types: new, then the two-argument Read fills all three
	/// fields.
	/// </summary>
	public override object Read(ES2Reader reader)
	{
		var instance = new BotSaveValues();
		Read(reader, instance);
		return instance;
	}

	/// <summary>
	/// botPosition and botScale share a type, so only their order in the stream keeps position and
	/// scale apart when reading.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		var instance = (BotSaveValues)c;
		instance.botPosition = reader.Read<Vector3>();
		instance.botScale = reader.Read<Vector3>();
		instance.needsHack = reader.Read<bool>();
	}
}

/// <summary>
/// ChangeXBlock adds one float, value, ahead of the three flags.
/// </summary>
public class ES2UserType_ChangeXBlock : ES2Type
{
	public ES2UserType_ChangeXBlock() : base(typeof(ChangeXBlock)){}

	/// <summary>
	/// The float is written first, so Read must take it first too, before the bool flags.
	/// </summary>
	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (ChangeXBlock)obj;
		writer.Write<float>(instance.value);
		writer.Write<bool>(instance.useGUILayout);
		writer.Write<bool>(instance.enabled);
		writer.Write<UnityEngine.HideFlags>(instance.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		var instance = ES2Type.GetOrCreate<ChangeXBlock>();
		Read(reader, instance);
		return instance;
	}

	/// <summary>
	/// Four reads here against four writes above; a mismatch in count would leave later values in
	/// the stream out of step.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		var instance = (ChangeXBlock)c;
		instance.value = reader.Read<float>();
		instance.useGUILayout = reader.Read<bool>();
		instance.enabled = reader.Read<bool>();
		instance.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}

/// <summary>
/// CodeBlockCodeHolder, CodeBlockCollect, CodePanelCode, CodePanelSetUp and GenerateCodePanel all
/// use the same three-field layout as BlockDraggable.
/// </summary>
public class ES2UserType_CodeBlockCodeHolder : ES2Type
{
	public ES2UserType_CodeBlockCodeHolder() : base(typeof(CodeBlockCodeHolder)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (CodeBlockCodeHolder)obj;
		writer.Write<bool>(instance.useGUILayout);
		writer.Write<bool>(instance.enabled);
		writer.Write<UnityEngine.HideFlags>(instance.hideFlags);
	}

	/// <summary>
	/// GetOrCreate supplies the object here, as for every serializer in this file whose type
	/// carries enabled and hideFlags.
	/// </summary>
	public override object Read(ES2Reader reader)
	{
		var instance = ES2Type.GetOrCreate<CodeBlockCodeHolder>();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
		var instance = (CodeBlockCodeHolder)c;
		instance.useGUILayout = reader.Read<bool>();
		instance.enabled = reader.Read<bool>();
		instance.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}

/// <summary>
/// No fields of CodeBlockCollect's own are stored, only the three flags.
/// </summary>
public class ES2UserType_CodeBlockCollect : ES2Type
{
	public ES2UserType_CodeBlockCollect() : base(typeof(CodeBlockCollect)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (CodeBlockCollect)obj;
		writer.Write<bool>(instance.useGUILayout);
		writer.Write<bool>(instance.enabled);
		writer.Write<UnityEngine.HideFlags>(instance.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		var instance = ES2Type.GetOrCreate<CodeBlockCollect>();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
		var instance = (CodeBlockCollect)c;
		instance.useGUILayout = reader.Read<bool>();
		instance.enabled = reader.Read<bool>();
		instance.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}

/// <summary>
/// CodeBlockDrag puts setKey, a KeyCode, in front of the three flags.
/// </summary>
public class ES2UserType_CodeBlockDrag : ES2Type
{
	public ES2UserType_CodeBlockDrag() : base(typeof(CodeBlockDrag)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (CodeBlockDrag)obj;
		writer.Write<KeyCode>(instance.setKey);
		writer.Write<bool>(instance.useGUILayout);
		writer.Write<bool>(instance.enabled);
		writer.Write<UnityEngine.HideFlags>(instance.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		var instance = ES2Type.GetOrCreate<CodeBlockDrag>();
		Read(reader, instance);
		return instance;
	}

	/// <summary>
	/// setKey is read first to mirror Write; it is the only value of its type here, so the three
	/// flags after it follow the same order as in Write.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		var instance = (CodeBlockDrag)c;
		instance.setKey = reader.Read<KeyCode>();
		instance.useGUILayout = reader.Read<bool>();
		instance.enabled = reader.Read<bool>();
		instance.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}

/// <summary>
/// CodeBlockLoad stores wasSaved ahead of the flags, giving three bools in a row followed by
/// HideFlags.
/// </summary>
public class ES2UserType_CodeBlockLoad : ES2Type
{
	public ES2UserType_CodeBlockLoad() : base(typeof(CodeBlockLoad)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (CodeBlockLoad)obj;
		writer.Write<bool>(instance.wasSaved);
		writer.Write<bool>(instance.useGUILayout);
		writer.Write<bool>(instance.enabled);
		writer.Write<UnityEngine.HideFlags>(instance.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		var instance = ES2Type.GetOrCreate<CodeBlockLoad>();
		Read(reader, instance);
		return instance;
	}

	/// <summary>
	/// wasSaved, useGUILayout and enabled are all bool, so their read order must match the write
	/// order exactly, or the values land in the wrong fields without any error.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		var instance = (CodeBlockLoad)c;
		instance.wasSaved = reader.Read<bool>();
		instance.useGUILayout = reader.Read<bool>();
		instance.enabled = reader.Read<bool>();
		instance.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}

/// <summary>
/// CodePanelCode uses the three-flag layout.
/// </summary>
public class ES2UserType_CodePanelCode : ES2Type
{
	public ES2UserType_CodePanelCode() : base(typeof(CodePanelCode)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (CodePanelCode)obj;
		writer.Write<bool>(instance.useGUILayout);
		writer.Write<bool>(instance.enabled);
		writer.Write<UnityEngine.HideFlags>(instance.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		var instance = ES2Type.GetOrCreate<CodePanelCode>();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
		var instance = (CodePanelCode)c;
		instance.useGUILayout = reader.Read<bool>();
		instance.enabled = reader.Read<bool>();
		instance.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}

/// <summary>
/// CodePanelSetUp uses the three-flag layout.
/// </summary>
public class ES2UserType_CodePanelSetUp : ES2Type
{
	public ES2UserType_CodePanelSetUp() : base(typeof(CodePanelSetUp)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (CodePanelSetUp)obj;
		writer.Write<bool>(instance.useGUILayout);
		writer.Write<bool>(instance.enabled);
		writer.Write<UnityEngine.HideFlags>(instance.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		var instance = ES2Type.GetOrCreate<CodePanelSetUp>();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
		var instance = (CodePanelSetUp)c;
		instance.useGUILayout = reader.Read<bool>();
		instance.enabled = reader.Read<bool>();
		instance.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}

/// <summary>
/// CollectBlockSaveValues stores a single bool, isActive.
/// </summary>
public class ES2UserType_CollectBlockSaveValues : ES2Type
{
	public ES2UserType_CollectBlockSaveValues() : base(typeof(CollectBlockSaveValues)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (CollectBlockSaveValues)obj;
		writer.Write<bool>(instance.isActive);
	}

	public override object Read(ES2Reader reader)
	{
		// A bare new object: Read(reader) returns it with isActive set from the stream and any
		// other fields left at their constructor values.
		var instance = new CollectBlockSaveValues();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
		var instance = (CollectBlockSaveValues)c;
		instance.isActive = reader.Read<bool>();
	}
}

/// <summary>
/// Same single-bool layout as CollectBlockSaveValues, for CollectViolumSaveValues.
/// </summary>
public class ES2UserType_CollectViolumSaveValues : ES2Type
{
	public ES2UserType_CollectViolumSaveValues() : base(typeof(CollectViolumSaveValues)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (CollectViolumSaveValues)obj;
		writer.Write<bool>(instance.isActive);
	}

	public override object Read(ES2Reader reader)
	{
		var instance = new CollectViolumSaveValues();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
		var instance = (CollectViolumSaveValues)c;
		instance.isActive = reader.Read<bool>();
	}
}

/// <summary>
/// DragAndSnap stores hasFooter and noJoin ahead of the flags: five values in all.
/// </summary>
public class ES2UserType_DragAndSnap : ES2Type
{
	public ES2UserType_DragAndSnap() : base(typeof(DragAndSnap)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (DragAndSnap)obj;
		writer.Write<bool>(instance.hasFooter);
		writer.Write<bool>(instance.noJoin);
		writer.Write<bool>(instance.useGUILayout);
		writer.Write<bool>(instance.enabled);
		writer.Write<UnityEngine.HideFlags>(instance.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		var instance = ES2Type.GetOrCreate<DragAndSnap>();
		Read(reader, instance);
		return instance;
	}

	/// <summary>
	/// Four bools are read in a row: hasFooter, noJoin, useGUILayout, enabled. No type differs
	/// between them, so any reordering would swap their values silently.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		var instance = (DragAndSnap)c;
		instance.hasFooter = reader.Read<bool>();
		instance.noJoin = reader.Read<bool>();
		instance.useGUILayout = reader.Read<bool>();
		instance.enabled = reader.Read<bool>();
		instance.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}

/// <summary>
/// GenerateCodePanel uses the three-flag layout.
/// </summary>
public class ES2UserType_GenerateCodePanel : ES2Type
{
	public ES2UserType_GenerateCodePanel() : base(typeof(GenerateCodePanel)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (GenerateCodePanel)obj;
		writer.Write<bool>(instance.useGUILayout);
		writer.Write<bool>(instance.enabled);
		writer.Write<UnityEngine.HideFlags>(instance.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		var instance = ES2Type.GetOrCreate<GenerateCodePanel>();
		Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
		var instance = (GenerateCodePanel)c;
		instance.useGUILayout = reader.Read<bool>();
		instance.enabled = reader.Read<bool>();
		instance.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}

/// <summary>
/// LevelObjectSaveValues has the widest layout in this file: seven values of four types (string,
/// Vector3, int, bool).
/// </summary>
public class ES2UserType_LevelObjectSaveValues : ES2Type
{
	public ES2UserType_LevelObjectSaveValues() : base(typeof(LevelObjectSaveValues)){}

	/// <summary>
	/// Written sequence: objectName, objectPosition, specialValue, hackValue, booleanValue,
	/// secondObjectPosition, thirdObjectPosition. The last two Vector3 values are adjacent, so only
	/// their order tells second from third.
	/// </summary>
	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (LevelObjectSaveValues)obj;
		writer.Write<string>(instance.objectName);
		writer.Write<Vector3>(instance.objectPosition);
		writer.Write<int>(instance.specialValue);
		writer.Write<string>(instance.hackValue);
		writer.Write<bool>(instance.booleanValue);
		writer.Write<Vector3>(instance.secondObjectPosition);
		writer.Write<Vector3>(instance.thirdObjectPosition);
	}

	/// <summary>
	/// Uses new, as for the other SaveValues types; the two-argument Read then fills all seven
	/// fields.
	/// </summary>
	public override object Read(ES2Reader reader)
	{
		var instance = new LevelObjectSaveValues();
		Read(reader, instance);
		return instance;
	}

	/// <summary>
	/// objectName and hackValue are both strings, and the three positions are all Vector3, so each
	/// must be read at the same place it was written.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		var instance = (LevelObjectSaveValues)c;
		instance.objectName = reader.Read<string>();
		instance.objectPosition = reader.Read<Vector3>();
		instance.specialValue = reader.Read<int>();
		instance.hackValue = reader.Read<string>();
		instance.booleanValue = reader.Read<bool>();
		instance.secondObjectPosition = reader.Read<Vector3>();
		instance.thirdObjectPosition = reader.Read<Vector3>();
	}
}

/// <summary>
/// MovingPlatform stores canAddPassengers before the flags.
/// </summary>
public class ES2UserType_MovingPlatform : ES2Type
{
	public ES2UserType_MovingPlatform() : base(typeof(MovingPlatform)){}

	public override void Write(object obj, ES2Writer writer)
	{
		var instance = (MovingPlatform)obj;
		writer.Write<bool>(instance.canAddPassengers);
		writer.Write<bool>(instance.useGUILayout);
		writer.Write<bool>(instance.enabled);
		writer.Write<UnityEngine.HideFlags>(instance.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		// GetOrCreate is used here as for the other types that carry enabled and hideFlags, unlike
		// the SaveValues types, which use new.
		var instance = ES2Type.GetOrCreate<MovingPlatform>();
		Read(reader, instance);
		return instance;
	}

	/// <summary>
	/// canAddPassengers is the first of three bools read in a row, so it must stay first to match
	/// Write.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		var instance = (MovingPlatform)c;
		instance.canAddPassengers = reader.Read<bool>();
		instance.useGUILayout = reader.Read<bool>();
		instance.enabled = reader.Read<bool>();
		instance.hideFlags = reader.Read<UnityEngine.HideFlags>();
	}
}
