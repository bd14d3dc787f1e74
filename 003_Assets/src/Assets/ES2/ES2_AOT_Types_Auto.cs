/*
 * Teaches the ES2 save system how to write and read a set of game types, with one ES2Type subclass
 * per type. Each constructor hands the type it serves to the ES2Type base. Write casts the object
 * and emits chosen members one after another, with no keys. The two-argument Read pulls the values
 * back in that same sequence onto an instance that already exists. The one-argument Read only gets
 * an instance and passes it on to the two-argument Read, so each class keeps its field order in
 * two places, the Write body and the two-argument Read body, and those two must stay in step.
 */
using UnityEngine;
using System;

/// <summary>
/// Handles MovingPlatformSaveValues, whose stream is a single Vector3. For example, a saved (3,
/// 1.5, 0) is read back as platformPosition (3, 1.5, 0).
/// </summary>
public class ES2UserType_MovingPlatformSaveValues : ES2Type
{
    /// <summary>
    /// Passing typeof(MovingPlatformSaveValues) to the base ties this handler to that type. Every
    /// class below does the same with the type its casts expect.
    /// </summary>
    public ES2UserType_MovingPlatformSaveValues() : base(typeof(MovingPlatformSaveValues)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		// The cast throws if ES2 passes in an object of another type, and a null obj ends in an
		// exception here or at the next member access. The same holds for every Write and
		// two-argument Read in this file.
		MovingPlatformSaveValues data = (MovingPlatformSaveValues)obj;
		writer.Write<Vector3>(data.platformPosition);
	}

	public override object Read(ES2Reader reader)
	{
		// Uses plain construction with new, unlike the component handlers further down that go
		// through GetOrCreate. The fresh instance is then filled by the overload below.
		MovingPlatformSaveValues data = new MovingPlatformSaveValues();
		Read(reader, data);
		return data;
	}
	
	/// <summary>
	/// Fills an instance the caller supplies, in place, which is what lets the one-argument Read
	/// reuse this body. Values are taken in the order Write produced them.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		MovingPlatformSaveValues data = (MovingPlatformSaveValues)c;
		data.platformPosition = reader.Read<Vector3>();
	}
}

/// <summary>
/// Saves only members that come from Unity's MonoBehaviour chain: useGUILayout, enabled and
/// hideFlags. No other member of MyCollisions is written, so on load anything else keeps whatever
/// value the instance already holds.
/// </summary>
public class ES2UserType_MyCollisions : ES2Type
{
    public ES2UserType_MyCollisions() : base(typeof(MyCollisions)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		MyCollisions data = (MyCollisions)obj;
		// The layout is bool, bool, HideFlags. The values carry no names, so Read must take them
		// in this exact sequence, and a swap would shift each later value onto the wrong member.
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		// MyCollisions has Behaviour members, so it is a Unity component, and Unity components are
		// not built with new. The instance therefore comes from ES2Type.GetOrCreate instead.
		MyCollisions data = ES2Type.GetOrCreate<MyCollisions>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		MyCollisions data = (MyCollisions)c;
		data.useGUILayout = reader.Read<System.Boolean>();
		// Setting enabled on a loaded component turns it on or off, which in Unity runs OnEnable
		// or OnDisable when the value changes.
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Stores the same three inherited members as MyCollisions, in the same order. The handlers are
/// separate, so changing one layout leaves the other untouched.
/// </summary>
public class ES2UserType_ObjectGrabber : ES2Type
{
    public ES2UserType_ObjectGrabber() : base(typeof(ObjectGrabber)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		ObjectGrabber data = (ObjectGrabber)obj;
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		// Obtained through GetOrCreate because ObjectGrabber is a component, as its enabled and
		// hideFlags members show.
		ObjectGrabber data = ES2Type.GetOrCreate<ObjectGrabber>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		ObjectGrabber data = (ObjectGrabber)c;
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Writes iconOver ahead of the three inherited members, so in the stream the first bool is
/// iconOver and the second is useGUILayout.
/// </summary>
public class ES2UserType_ObjectHolder : ES2Type
{
    public ES2UserType_ObjectHolder() : base(typeof(ObjectHolder)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		ObjectHolder data = (ObjectHolder)obj;
		writer.Write<System.Boolean>(data.iconOver);
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		ObjectHolder data = ES2Type.GetOrCreate<ObjectHolder>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		ObjectHolder data = (ObjectHolder)c;
		// Must stay first to match Write. For example, the stream true, false, true, None restores
		// iconOver = true, useGUILayout = false, enabled = true and hideFlags = None.
		data.iconOver = reader.Read<System.Boolean>();
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Saves only the inherited useGUILayout, enabled and hideFlags of ObjectPanelScript, in that
/// order.
/// </summary>
public class ES2UserType_ObjectPanelScript : ES2Type
{
    public ES2UserType_ObjectPanelScript() : base(typeof(ObjectPanelScript)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		ObjectPanelScript data = (ObjectPanelScript)obj;
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		ObjectPanelScript data = ES2Type.GetOrCreate<ObjectPanelScript>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		ObjectPanelScript data = (ObjectPanelScript)c;
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Handles a pair of strings, iconName then myCharacterLinkedToObject. Both have the same type, so
/// swapping the two read lines would raise no error but would quietly exchange the values.
/// </summary>
public class ES2UserType_ObjectSlotSaveValues : ES2Type
{
    public ES2UserType_ObjectSlotSaveValues() : base(typeof(ObjectSlotSaveValues)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		ObjectSlotSaveValues data = (ObjectSlotSaveValues)obj;
		writer.Write<string>(data.iconName);
		writer.Write<string>(data.myCharacterLinkedToObject);
	}

	public override object Read(ES2Reader reader)
	{
		// A plain object built with new, like the other SaveValues handlers in this file.
		ObjectSlotSaveValues data = new ObjectSlotSaveValues();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		ObjectSlotSaveValues data = (ObjectSlotSaveValues)c;
		data.iconName = reader.Read<string>();
		data.myCharacterLinkedToObject = reader.Read<string>();
	}
}

/// <summary>
/// Saves only the three inherited members of ObjectTutorialCollider, with the same layout as
/// ObjectPanelScript.
/// </summary>
public class ES2UserType_ObjectTutorialCollider : ES2Type
{
    public ES2UserType_ObjectTutorialCollider() : base(typeof(ObjectTutorialCollider)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		ObjectTutorialCollider data = (ObjectTutorialCollider)obj;
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		ObjectTutorialCollider data = ES2Type.GetOrCreate<ObjectTutorialCollider>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		ObjectTutorialCollider data = (ObjectTutorialCollider)c;
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Handles thirteen values: four floats (gravity, runSpeed, acceleration, jumpHeight), the int
/// jumpsAllowed, seven bools and hideFlags. The seven bools sit side by side, so an ordering slip
/// among them reads back without error but would give, for example, canJump's value to bodyFixed.
/// </summary>
public class ES2UserType_PlayerInput : ES2Type
{
    public ES2UserType_PlayerInput() : base(typeof(PlayerInput)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		PlayerInput data = (PlayerInput)obj;
		writer.Write<System.Single>(data.gravity);
		writer.Write<System.Single>(data.runSpeed);
		writer.Write<System.Single>(data.acceleration);
		writer.Write<System.Single>(data.jumpHeight);
		// jumpsAllowed is the only Int32 and sits between the floats and the bools, so Read must
		// ask for Int32 at exactly this position.
		writer.Write<System.Int32>(data.jumpsAllowed);
		writer.Write<System.Boolean>(data.onGround);
		writer.Write<System.Boolean>(data.hasAnimation);
		writer.Write<System.Boolean>(data.canJump);
		writer.Write<System.Boolean>(data.bodyFixed);
		writer.Write<System.Boolean>(data.canMoveHorizontally);
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		// PlayerInput carries enabled and hideFlags, so it is a component and is fetched through
		// GetOrCreate instead of being constructed.
		PlayerInput data = ES2Type.GetOrCreate<PlayerInput>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		PlayerInput data = (PlayerInput)c;
		data.gravity = reader.Read<System.Single>();
		data.runSpeed = reader.Read<System.Single>();
		data.acceleration = reader.Read<System.Single>();
		data.jumpHeight = reader.Read<System.Single>();
		// Matches the Int32 written fifth. Reading a Single here instead would misplace the value
		// and every value after it.
		data.jumpsAllowed = reader.Read<System.Int32>();
		data.onGround = reader.Read<System.Boolean>();
		data.hasAnimation = reader.Read<System.Boolean>();
		data.canJump = reader.Read<System.Boolean>();
		data.bodyFixed = reader.Read<System.Boolean>();
		data.canMoveHorizontally = reader.Read<System.Boolean>();
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Handles a Transform reference, two Vector3 values, an int, two bools and a string, in that
/// order. The Transform goes through whatever handler ES2 has for Transform, while the rest are
/// plain values.
/// </summary>
public class ES2UserType_PlayerSaveValues : ES2Type
{
    public ES2UserType_PlayerSaveValues() : base(typeof(PlayerSaveValues)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		PlayerSaveValues data = (PlayerSaveValues)obj;
		// playerParent heads the stream, so any change to its type or position shifts every value
		// behind it.
		writer.Write<Transform>(data.playerParent);
		writer.Write<Vector3>(data.playerPosition);
		writer.Write<Vector3>(data.playerScale);
		writer.Write<int>(data.playerRespawn);
		writer.Write<bool>(data.isActive);
		writer.Write<bool>(data.tutorialTriggerActive);
		writer.Write<string>(data.tutorialTriggerName);
	}

	public override object Read(ES2Reader reader)
	{
		PlayerSaveValues data = new PlayerSaveValues();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		PlayerSaveValues data = (PlayerSaveValues)c;
		// Read first because Write emitted it first, and it is assigned whatever Transform the ES2
		// reader returns.
		data.playerParent = reader.Read<Transform>();
		data.playerPosition = reader.Read<Vector3>();
		data.playerScale = reader.Read<Vector3>();
		// For example, if Write stored playerRespawn = 2, it is the fourth value in the stream and
		// lands back here as 2.
		data.playerRespawn = reader.Read<int>();
		data.isActive = reader.Read<bool>();
		data.tutorialTriggerActive = reader.Read<bool>();
		data.tutorialTriggerName = reader.Read<string>();
	}
}

/// <summary>
/// Handles PowerScript's powerState, written ahead of the three inherited members.
/// </summary>
public class ES2UserType_PowerScript : ES2Type
{
    public ES2UserType_PowerScript() : base(typeof(PowerScript)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		PowerScript data = (PowerScript)obj;
		writer.Write<System.Boolean>(data.powerState);
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		PowerScript data = ES2Type.GetOrCreate<PowerScript>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		PowerScript data = (PowerScript)c;
		data.powerState = reader.Read<System.Boolean>();
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Handles PrefabClick's blockCount as an Int32 before the three inherited members, so the stream
/// opens with an int rather than a bool.
/// </summary>
public class ES2UserType_PrefabClick : ES2Type
{
    public ES2UserType_PrefabClick() : base(typeof(PrefabClick)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		PrefabClick data = (PrefabClick)obj;
		writer.Write<System.Int32>(data.blockCount);
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		PrefabClick data = ES2Type.GetOrCreate<PrefabClick>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		PrefabClick data = (PrefabClick)c;
		data.blockCount = reader.Read<System.Int32>();
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Mixes types: the bool isShowing, the float durationThreshold and the bool touchingGround, then
/// the inherited three. Because the float sits between the two bools, reading isShowing and
/// touchingGround back to back would take the float's data as a bool.
/// </summary>
public class ES2UserType_ProgrammableObject : ES2Type
{
    public ES2UserType_ProgrammableObject() : base(typeof(ProgrammableObject)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		ProgrammableObject data = (ProgrammableObject)obj;
		writer.Write<System.Boolean>(data.isShowing);
		// durationThreshold is the only Single in this layout and must be read second.
		writer.Write<System.Single>(data.durationThreshold);
		writer.Write<System.Boolean>(data.touchingGround);
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		ProgrammableObject data = ES2Type.GetOrCreate<ProgrammableObject>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		ProgrammableObject data = (ProgrammableObject)c;
		data.isShowing = reader.Read<System.Boolean>();
		data.durationThreshold = reader.Read<System.Single>();
		data.touchingGround = reader.Read<System.Boolean>();
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Handles RespawnScript's myRespawnNumber as an Int32, followed by the inherited three.
/// </summary>
public class ES2UserType_RespawnScript : ES2Type
{
    public ES2UserType_RespawnScript() : base(typeof(RespawnScript)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		RespawnScript data = (RespawnScript)obj;
		writer.Write<System.Int32>(data.myRespawnNumber);
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		RespawnScript data = ES2Type.GetOrCreate<RespawnScript>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		RespawnScript data = (RespawnScript)c;
		data.myRespawnNumber = reader.Read<System.Int32>();
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Handles six values: blockName, blockType, blockPosition, dropdownValue, value1 and value2. Only
/// blockPosition is not a string, so a swap among the strings on either side of it would go
/// unnoticed, exchanging the values silently.
/// </summary>
public class ES2UserType_SaveBlockClass : ES2Type
{
    public ES2UserType_SaveBlockClass() : base(typeof(SaveBlockClass)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		SaveBlockClass data = (SaveBlockClass)obj;
		writer.Write<string>(data.blockName);
		writer.Write<string>(data.blockType);
		// The single Vector3 sits third, between two strings before it and three strings after it.
		writer.Write<Vector3>(data.blockPosition);
		writer.Write<string>(data.dropdownValue);
		writer.Write<string>(data.value1);
		writer.Write<string>(data.value2);
	}

	public override object Read(ES2Reader reader)
	{
		// Built with new, then filled by the overload below.
		SaveBlockClass data = new SaveBlockClass();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		SaveBlockClass data = (SaveBlockClass)c;
		data.blockName = reader.Read<string>();
		data.blockType = reader.Read<string>();
		data.blockPosition = reader.Read<Vector3>();
		data.dropdownValue = reader.Read<string>();
		data.value1 = reader.Read<string>();
		data.value2 = reader.Read<string>();
	}
}

/// <summary>
/// Saves only the inherited useGUILayout, enabled and hideFlags of SavedCodeBlocks.
/// </summary>
public class ES2UserType_SavedCodeBlocks : ES2Type
{
    public ES2UserType_SavedCodeBlocks() : base(typeof(SavedCodeBlocks)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		SavedCodeBlocks data = (SavedCodeBlocks)obj;
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		SavedCodeBlocks data = ES2Type.GetOrCreate<SavedCodeBlocks>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		SavedCodeBlocks data = (SavedCodeBlocks)c;
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Writes violumNeeded before violumCollected, while SceneManagerSaveValues below writes them the
/// other way round. Each handler reads back only what its own Write produced, so the two orders
/// need not agree, but copying lines from one handler to the other would swap the counts.
/// </summary>
public class ES2UserType_SceneManagement : ES2Type
{
    public ES2UserType_SceneManagement() : base(typeof(SceneManagement)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		SceneManagement data = (SceneManagement)obj;
		writer.Write<System.Boolean>(data.canConnectBlocks);
		// Two Int32 values in a row. For example, needed 5 and collected 3 must be read back in
		// that same order, or the result would say needed 3, collected 5.
		writer.Write<System.Int32>(data.violumNeeded);
		writer.Write<System.Int32>(data.violumCollected);
		writer.Write<System.Boolean>(data.helpModeActive);
		writer.Write<System.Int32>(data.respawnCount);
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		// SceneManagement is a component, so it is fetched through GetOrCreate.
		SceneManagement data = ES2Type.GetOrCreate<SceneManagement>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		SceneManagement data = (SceneManagement)c;
		data.canConnectBlocks = reader.Read<System.Boolean>();
		data.violumNeeded = reader.Read<System.Int32>();
		data.violumCollected = reader.Read<System.Int32>();
		data.helpModeActive = reader.Read<System.Boolean>();
		// respawnCount is the third int, and it comes after the bool helpModeActive, matching
		// Write.
		data.respawnCount = reader.Read<System.Int32>();
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Handles eleven values: three ints, a bool, an int, a string, an int, two bools and two ints.
/// </summary>
public class ES2UserType_SceneManagerSaveValues : ES2Type
{
    public ES2UserType_SceneManagerSaveValues() : base(typeof(SceneManagerSaveValues)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		SceneManagerSaveValues data = (SceneManagerSaveValues)obj;
		writer.Write<int>(data.violumCollected);
		writer.Write<int>(data.violumNeeded);
		writer.Write<int>(data.tutorialStep);
		writer.Write<bool>(data.tutorialRunning);
		writer.Write<int>(data.respawnCount);
		// activePlayerName is the only string in this layout, so it is the one spot where the read
		// type differs from both of its neighbours.
		writer.Write<string>(data.activePlayerName);
		writer.Write<int>(data.activeRespawn);
		writer.Write<bool>(data.hasLoop);
		writer.Write<bool>(data.hasSwitch);
		writer.Write<int>(data.progressPercent);
		writer.Write<int>(data.highestPercent);
	}

	public override object Read(ES2Reader reader)
	{
		// Built with new, since SceneManagerSaveValues is filled through ordinary member
		// assignment here.
		SceneManagerSaveValues data = new SceneManagerSaveValues();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		SceneManagerSaveValues data = (SceneManagerSaveValues)c;
		data.violumCollected = reader.Read<int>();
		data.violumNeeded = reader.Read<int>();
		data.tutorialStep = reader.Read<int>();
		data.tutorialRunning = reader.Read<bool>();
		data.respawnCount = reader.Read<int>();
		// Must stay sixth, after respawnCount and before activeRespawn, to match Write.
		data.activePlayerName = reader.Read<string>();
		data.activeRespawn = reader.Read<int>();
		data.hasLoop = reader.Read<bool>();
		data.hasSwitch = reader.Read<bool>();
		// progressPercent and highestPercent are adjacent ints, so their order must match Write
		// exactly or the two values trade places without any error.
		data.progressPercent = reader.Read<int>();
		data.highestPercent = reader.Read<int>();
	}
}

/// <summary>
/// Handles two strings, screenTitle then screenDescription. As with ObjectSlotSaveValues, only the
/// order keeps them apart.
/// </summary>
public class ES2UserType_ScreenshotSaveValues : ES2Type
{
    public ES2UserType_ScreenshotSaveValues() : base(typeof(ScreenshotSaveValues)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		ScreenshotSaveValues data = (ScreenshotSaveValues)obj;
		writer.Write<string>(data.screenTitle);
		writer.Write<string>(data.screenDescription);
	}

	public override object Read(ES2Reader reader)
	{
		ScreenshotSaveValues data = new ScreenshotSaveValues();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		ScreenshotSaveValues data = (ScreenshotSaveValues)c;
		data.screenTitle = reader.Read<string>();
		data.screenDescription = reader.Read<string>();
	}
}

/// <summary>
/// Handles a single bool, isActive. The stream for one instance holds just that value.
/// </summary>
public class ES2UserType_SimpleActiveSaveValues : ES2Type
{
    public ES2UserType_SimpleActiveSaveValues() : base(typeof(SimpleActiveSaveValues)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		SimpleActiveSaveValues data = (SimpleActiveSaveValues)obj;
		writer.Write<bool>(data.isActive);
	}

	public override object Read(ES2Reader reader)
	{
		SimpleActiveSaveValues data = new SimpleActiveSaveValues();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		SimpleActiveSaveValues data = (SimpleActiveSaveValues)c;
		data.isActive = reader.Read<bool>();
	}
}

/// <summary>
/// Handles four Vector3 values (leftPos, rightPos, startPos, endPos), then the bools running and
/// onLeft, then the inherited three.
/// </summary>
public class ES2UserType_SimpleMover : ES2Type
{
    public ES2UserType_SimpleMover() : base(typeof(SimpleMover)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		SimpleMover data = (SimpleMover)obj;
		writer.Write<Vector3>(data.leftPos);
		writer.Write<Vector3>(data.rightPos);
		writer.Write<Vector3>(data.startPos);
		writer.Write<Vector3>(data.endPos);
		// Boolean here means System.Boolean through the using System directive, the same type that
		// the other handlers spell out in full.
		writer.Write<Boolean>(data.running);
		writer.Write<Boolean>(data.onLeft);
		writer.Write<Boolean>(data.useGUILayout);
		writer.Write<Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		// SimpleMover is a component, so it is fetched through GetOrCreate.
		SimpleMover data = ES2Type.GetOrCreate<SimpleMover>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		SimpleMover data = (SimpleMover)c;
		// The four positions are all Vector3 and are read in Write's order, because a swap among
		// them would silently move, for example, startPos into leftPos.
		data.leftPos = reader.Read<Vector3>();
		data.rightPos = reader.Read<Vector3>();
		data.startPos = reader.Read<Vector3>();
		data.endPos = reader.Read<Vector3>();
		data.running = reader.Read<Boolean>();
		data.onLeft = reader.Read<Boolean>();
		data.useGUILayout = reader.Read<Boolean>();
		data.enabled = reader.Read<Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Handles SimpleTrigger's shouldDestroySelf, written ahead of the three inherited members.
/// </summary>
public class ES2UserType_SimpleTrigger : ES2Type
{
    public ES2UserType_SimpleTrigger() : base(typeof(SimpleTrigger)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		SimpleTrigger data = (SimpleTrigger)obj;
		writer.Write<System.Boolean>(data.shouldDestroySelf);
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		SimpleTrigger data = ES2Type.GetOrCreate<SimpleTrigger>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		SimpleTrigger data = (SimpleTrigger)c;
		data.shouldDestroySelf = reader.Read<System.Boolean>();
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Handles the bools running and selected, then the floats degreesPerSecond and
/// rotationDegreesAmount, then the inherited three.
/// </summary>
public class ES2UserType_SpawnPoint : ES2Type
{
    public ES2UserType_SpawnPoint() : base(typeof(SpawnPoint)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		SpawnPoint data = (SpawnPoint)obj;
		writer.Write<System.Boolean>(data.running);
		writer.Write<System.Boolean>(data.selected);
		// The two floats follow the two bools, and Read must keep that grouping.
		writer.Write<System.Single>(data.degreesPerSecond);
		writer.Write<System.Single>(data.rotationDegreesAmount);
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		SpawnPoint data = ES2Type.GetOrCreate<SpawnPoint>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		SpawnPoint data = (SpawnPoint)c;
		data.running = reader.Read<System.Boolean>();
		data.selected = reader.Read<System.Boolean>();
		data.degreesPerSecond = reader.Read<System.Single>();
		data.rotationDegreesAmount = reader.Read<System.Single>();
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Handles a Spine.Unity.SkeletonAnimation component. Besides the inherited members it stores the
/// component's tag and name, along with playback and mesh settings such as loop, timeScale and
/// zSpacing.
/// </summary>
public class ES2UserType_SpineUnitySkeletonAnimation : ES2Type
{
    /// <summary>
    /// The Spine type is always named with its full namespace because the file imports only
    /// UnityEngine and System.
    /// </summary>
    public ES2UserType_SpineUnitySkeletonAnimation() : base(typeof(Spine.Unity.SkeletonAnimation)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		Spine.Unity.SkeletonAnimation data = (Spine.Unity.SkeletonAnimation)obj;
		writer.Write<System.String>(data.AnimationName);
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		// In Unity, a component's tag and name belong to its GameObject, so restoring them on read
		// retags and renames that GameObject.
		writer.Write<System.String>(data.tag);
		writer.Write<System.String>(data.name);
		writer.Write<HideFlags>(data.hideFlags);
		writer.Write<System.Boolean>(data.loop);
		writer.Write<System.Single>(data.timeScale);
		writer.Write<System.String>(data.initialSkinName);
		writer.Write<System.String>(data.separatorSlotNames);
		writer.Write<System.Single>(data.zSpacing);
		writer.Write<System.Boolean>(data.renderMeshes);
		writer.Write<System.Boolean>(data.immutableTriangles);
		writer.Write<System.Boolean>(data.pmaVertexColors);
		writer.Write<System.Boolean>(data.calculateNormals);
		writer.Write<System.Boolean>(data.calculateTangents);
		writer.Write<System.Boolean>(data.logErrors);
		writer.Write<System.Boolean>(data.disableRenderingOnOverride);
		writer.Write<System.Boolean>(data.valid);
	}

	public override object Read(ES2Reader reader)
	{
		// The Spine component is fetched through GetOrCreate, like the other component handlers.
		Spine.Unity.SkeletonAnimation data = ES2Type.GetOrCreate<Spine.Unity.SkeletonAnimation>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		Spine.Unity.SkeletonAnimation data = (Spine.Unity.SkeletonAnimation)c;
		// The reads follow Write's sequence value for value, from AnimationName down to valid.
		data.AnimationName = reader.Read<System.String>();
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.tag = reader.Read<System.String>();
		data.name = reader.Read<System.String>();
		data.hideFlags = reader.Read<HideFlags>();
		data.loop = reader.Read<System.Boolean>();
		data.timeScale = reader.Read<System.Single>();
		data.initialSkinName = reader.Read<System.String>();
		data.separatorSlotNames = reader.ReadArray<System.String>();
		data.zSpacing = reader.Read<System.Single>();
		data.renderMeshes = reader.Read<System.Boolean>();
		data.immutableTriangles = reader.Read<System.Boolean>();
		data.pmaVertexColors = reader.Read<System.Boolean>();
		data.calculateNormals = reader.Read<System.Boolean>();
		data.calculateTangents = reader.Read<System.Boolean>();
		data.logErrors = reader.Read<System.Boolean>();
		data.disableRenderingOnOverride = reader.Read<System.Boolean>();
		data.valid = reader.Read<System.Boolean>();
	}
}

/// <summary>
/// Saves only the inherited useGUILayout, enabled and hideFlags of Spine.Unity.SkeletonUtility.
/// </summary>
public class ES2UserType_SpineUnitySkeletonUtility : ES2Type
{
    public ES2UserType_SpineUnitySkeletonUtility() : base(typeof(Spine.Unity.SkeletonUtility)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		Spine.Unity.SkeletonUtility data = (Spine.Unity.SkeletonUtility)obj;
		writer.Write<System.Boolean>(data.useGUILayout);
		writer.Write<System.Boolean>(data.enabled);
		writer.Write<HideFlags>(data.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
		Spine.Unity.SkeletonUtility data = ES2Type.GetOrCreate<Spine.Unity.SkeletonUtility>();
		Read(reader, data);
		return data;
	}

	public override void Read(ES2Reader reader, object c)
	{
		Spine.Unity.SkeletonUtility data = (Spine.Unity.SkeletonUtility)c;
		data.useGUILayout = reader.Read<System.Boolean>();
		data.enabled = reader.Read<System.Boolean>();
		data.hideFlags = reader.Read<HideFlags>();
	}
}

/// <summary>
/// Handles the bool powerState, then two Vector3 values, doorOnePosition and doorTwoPosition.
/// </summary>
public class ES2UserType_SwitchSaveValues : ES2Type
{
    public ES2UserType_SwitchSaveValues() : base(typeof(SwitchSaveValues)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		SwitchSaveValues data = (SwitchSaveValues)obj;
		writer.Write<bool>(data.powerState);
		writer.Write<Vector3>(data.doorOnePosition);
		writer.Write<Vector3>(data.doorTwoPosition);
	}

	public override object Read(ES2Reader reader)
	{
		SwitchSaveValues data = new SwitchSaveValues();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		SwitchSaveValues data = (SwitchSaveValues)c;
		// powerState comes first, and the two door positions follow in Write's order, so a swap
		// would put each door at the other's place.
		data.powerState = reader.Read<bool>();
		data.doorOnePosition = reader.Read<Vector3>();
		data.doorTwoPosition = reader.Read<Vector3>();
	}
}

/// <summary>
/// Handles two bools, loopThrough then switchThrough. With no names in the stream, their order is
/// the only thing that tells them apart.
/// </summary>
public class ES2UserType_TeleporterSaveValues : ES2Type
{
    public ES2UserType_TeleporterSaveValues() : base(typeof(TeleporterSaveValues)) { }

	public override void Write(object obj, ES2Writer writer)
	{
		TeleporterSaveValues data = (TeleporterSaveValues)obj;
		writer.Write<bool>(data.loopThrough);
		writer.Write<bool>(data.switchThrough);
	}

	public override object Read(ES2Reader reader)
	{
		// Built with new, then filled by the two-argument Read below.
		TeleporterSaveValues data = new TeleporterSaveValues();
		Read(reader, data);
		return data;
	}
	
	public override void Read(ES2Reader reader, object c)
	{
		TeleporterSaveValues data = (TeleporterSaveValues)c;
		data.loopThrough = reader.Read<bool>();
		data.switchThrough = reader.Read<bool>();
	}
}
