using UnityEngine;

// The ES2 user types ES2Init registers for the violum pickups and the UI and sprite components: each writes the
// state of its type that the game uses.

public class ES2UserType_ViolumFound : ES2Type
{
	public ES2UserType_ViolumFound() : base(typeof(ViolumFound)){}

	public override void Write(object obj, ES2Writer writer)
	{
        ViolumFound script = (ViolumFound)obj;
        writer.Write(script.wasCollected);
        writer.Write(script.useGUILayout);
        writer.Write(script.enabled);
        writer.Write(script.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
        ViolumFound instance = GetOrCreate<ViolumFound>();
        Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
        ViolumFound script = (ViolumFound)c;
        script.wasCollected = reader.Read<System.Boolean>();
        script.useGUILayout = reader.Read<System.Boolean>();
        script.enabled = reader.Read<System.Boolean>();
        script.hideFlags = reader.Read<HideFlags>();
	}
}
public class ES2UserType_UnityEngineSpriteRenderer : ES2Type
{
	public ES2UserType_UnityEngineSpriteRenderer() : base(typeof(UnityEngine.SpriteRenderer)){}

	public override void Write(object obj, ES2Writer writer)
	{
        UnityEngine.SpriteRenderer script = (UnityEngine.SpriteRenderer)obj;
        writer.Write(script.sprite);
        writer.Write(script.color);
        writer.Write(script.enabled);
        writer.Write(script.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
        UnityEngine.SpriteRenderer instance = GetOrCreate<UnityEngine.SpriteRenderer>();
        Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
        UnityEngine.SpriteRenderer script = (UnityEngine.SpriteRenderer)c;
        script.sprite = reader.Read<UnityEngine.Sprite>();
        script.color = reader.Read<UnityEngine.Color>();
        script.enabled = reader.Read<System.Boolean>();
        script.hideFlags = reader.Read<HideFlags>();
	}
}
public class ES2UserType_UnityEngineUIAnimationTriggers : ES2Type
{
	public ES2UserType_UnityEngineUIAnimationTriggers() : base(typeof(UnityEngine.UI.AnimationTriggers)){}

	public override void Write(object obj, ES2Writer writer)
	{
	}

	public override object Read(ES2Reader reader)
	{
		return new UnityEngine.UI.AnimationTriggers();
	}
}
public class ES2UserType_UnityEngineUIButton : ES2Type
{
	public ES2UserType_UnityEngineUIButton() : base(typeof(UnityEngine.UI.Button)){}

	public override void Write(object obj, ES2Writer writer)
	{
        UnityEngine.UI.Button script = (UnityEngine.UI.Button)obj;
        writer.Write(script.interactable);
        writer.Write(script.enabled);
        writer.Write(script.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
        UnityEngine.UI.Button instance = GetOrCreate<UnityEngine.UI.Button>();
        Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
        UnityEngine.UI.Button script = (UnityEngine.UI.Button)c;
        script.interactable = reader.Read<System.Boolean>();
        script.enabled = reader.Read<System.Boolean>();
        script.hideFlags = reader.Read<HideFlags>();
	}
}
public class ES2UserType_UnityEngineUIColorBlock : ES2Type
{
	public ES2UserType_UnityEngineUIColorBlock() : base(typeof(UnityEngine.UI.ColorBlock)){}

	public override void Write(object obj, ES2Writer writer)
	{
	}

	public override object Read(ES2Reader reader)
	{
		return new UnityEngine.UI.ColorBlock();
	}
}
public class ES2UserType_UnityEngineUIDropdown : ES2Type
{
	public ES2UserType_UnityEngineUIDropdown() : base(typeof(UnityEngine.UI.Dropdown)){}

	public override void Write(object obj, ES2Writer writer)
	{
        UnityEngine.UI.Dropdown script = (UnityEngine.UI.Dropdown)obj;
        writer.Write(script.value);
        writer.Write(script.interactable);
        writer.Write(script.enabled);
        writer.Write(script.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
        UnityEngine.UI.Dropdown instance = GetOrCreate<UnityEngine.UI.Dropdown>();
        Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
        UnityEngine.UI.Dropdown script = (UnityEngine.UI.Dropdown)c;
        script.value = reader.Read<System.Int32>();
        script.interactable = reader.Read<System.Boolean>();
        script.enabled = reader.Read<System.Boolean>();
        script.hideFlags = reader.Read<HideFlags>();
	}
}
public class ES2UserType_UnityEngineUIGridLayoutGroup : ES2Type
{
	public ES2UserType_UnityEngineUIGridLayoutGroup() : base(typeof(UnityEngine.UI.GridLayoutGroup)){}

	public override void Write(object obj, ES2Writer writer)
	{
        UnityEngine.UI.GridLayoutGroup script = (UnityEngine.UI.GridLayoutGroup)obj;
        writer.Write(script.constraintCount);
        writer.Write(script.enabled);
        writer.Write(script.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
        UnityEngine.UI.GridLayoutGroup instance = GetOrCreate<UnityEngine.UI.GridLayoutGroup>();
        Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
        UnityEngine.UI.GridLayoutGroup script = (UnityEngine.UI.GridLayoutGroup)c;
        script.constraintCount = reader.Read<System.Int32>();
        script.enabled = reader.Read<System.Boolean>();
        script.hideFlags = reader.Read<HideFlags>();
	}
}
public class ES2UserType_UnityEngineUIImage : ES2Type
{
	public ES2UserType_UnityEngineUIImage() : base(typeof(UnityEngine.UI.Image)){}

	public override void Write(object obj, ES2Writer writer)
	{
        UnityEngine.UI.Image script = (UnityEngine.UI.Image)obj;
        writer.Write(script.sprite);
        writer.Write(script.color);
        writer.Write(script.fillAmount);
        writer.Write(script.enabled);
        writer.Write(script.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
        UnityEngine.UI.Image instance = GetOrCreate<UnityEngine.UI.Image>();
        Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
        UnityEngine.UI.Image script = (UnityEngine.UI.Image)c;
        script.sprite = reader.Read<UnityEngine.Sprite>();
        script.color = reader.Read<UnityEngine.Color>();
        script.fillAmount = reader.Read<System.Single>();
        script.enabled = reader.Read<System.Boolean>();
        script.hideFlags = reader.Read<HideFlags>();
	}
}
public class ES2UserType_UnityEngineUIMask : ES2Type
{
	public ES2UserType_UnityEngineUIMask() : base(typeof(UnityEngine.UI.Mask)){}

	public override void Write(object obj, ES2Writer writer)
	{
        UnityEngine.UI.Mask script = (UnityEngine.UI.Mask)obj;
        writer.Write(script.enabled);
        writer.Write(script.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
        UnityEngine.UI.Mask instance = GetOrCreate<UnityEngine.UI.Mask>();
        Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
        UnityEngine.UI.Mask script = (UnityEngine.UI.Mask)c;
        script.enabled = reader.Read<System.Boolean>();
        script.hideFlags = reader.Read<HideFlags>();
	}
}
public class ES2UserType_UnityEngineUINavigation : ES2Type
{
	public ES2UserType_UnityEngineUINavigation() : base(typeof(UnityEngine.UI.Navigation)){}

	public override void Write(object obj, ES2Writer writer)
	{
	}

	public override object Read(ES2Reader reader)
	{
		return new UnityEngine.UI.Navigation();
	}
}
public class ES2UserType_UnityEngineUIScrollRect : ES2Type
{
	public ES2UserType_UnityEngineUIScrollRect() : base(typeof(UnityEngine.UI.ScrollRect)){}

	public override void Write(object obj, ES2Writer writer)
	{
        UnityEngine.UI.ScrollRect script = (UnityEngine.UI.ScrollRect)obj;
        writer.Write(script.verticalNormalizedPosition);
        writer.Write(script.enabled);
        writer.Write(script.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
        UnityEngine.UI.ScrollRect instance = GetOrCreate<UnityEngine.UI.ScrollRect>();
        Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
        UnityEngine.UI.ScrollRect script = (UnityEngine.UI.ScrollRect)c;
        script.verticalNormalizedPosition = reader.Read<System.Single>();
        script.enabled = reader.Read<System.Boolean>();
        script.hideFlags = reader.Read<HideFlags>();
	}
}
public class ES2UserType_UnityEngineUIScrollbar : ES2Type
{
	public ES2UserType_UnityEngineUIScrollbar() : base(typeof(UnityEngine.UI.Scrollbar)){}

	public override void Write(object obj, ES2Writer writer)
	{
        UnityEngine.UI.Scrollbar script = (UnityEngine.UI.Scrollbar)obj;
        writer.Write(script.value);
        writer.Write(script.interactable);
        writer.Write(script.enabled);
        writer.Write(script.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
        UnityEngine.UI.Scrollbar instance = GetOrCreate<UnityEngine.UI.Scrollbar>();
        Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
        UnityEngine.UI.Scrollbar script = (UnityEngine.UI.Scrollbar)c;
        script.value = reader.Read<System.Single>();
        script.interactable = reader.Read<System.Boolean>();
        script.enabled = reader.Read<System.Boolean>();
        script.hideFlags = reader.Read<HideFlags>();
	}
}
public class ES2UserType_UnityEngineUISpriteState : ES2Type
{
	public ES2UserType_UnityEngineUISpriteState() : base(typeof(UnityEngine.UI.SpriteState)){}

	public override void Write(object obj, ES2Writer writer)
	{
	}

	public override object Read(ES2Reader reader)
	{
		return new UnityEngine.UI.SpriteState();
	}
}
public class ES2UserType_UnityEngineUIText : ES2Type
{
	public ES2UserType_UnityEngineUIText() : base(typeof(UnityEngine.UI.Text)){}

	public override void Write(object obj, ES2Writer writer)
	{
        UnityEngine.UI.Text script = (UnityEngine.UI.Text)obj;
        writer.Write(script.text);
        writer.Write(script.color);
        writer.Write(script.enabled);
        writer.Write(script.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
        UnityEngine.UI.Text instance = GetOrCreate<UnityEngine.UI.Text>();
        Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
        UnityEngine.UI.Text script = (UnityEngine.UI.Text)c;
        script.text = reader.Read<System.String>();
        script.color = reader.Read<UnityEngine.Color>();
        script.enabled = reader.Read<System.Boolean>();
        script.hideFlags = reader.Read<HideFlags>();
	}
}
public class ES2UserType_UnityEngineUIToggle : ES2Type
{
	public ES2UserType_UnityEngineUIToggle() : base(typeof(UnityEngine.UI.Toggle)){}

	public override void Write(object obj, ES2Writer writer)
	{
        UnityEngine.UI.Toggle script = (UnityEngine.UI.Toggle)obj;
        writer.Write(script.interactable);
        writer.Write(script.enabled);
        writer.Write(script.hideFlags);
	}

	public override object Read(ES2Reader reader)
	{
        UnityEngine.UI.Toggle instance = GetOrCreate<UnityEngine.UI.Toggle>();
        Read(reader, instance);
		return instance;
	}

	public override void Read(ES2Reader reader, object c)
	{
        UnityEngine.UI.Toggle script = (UnityEngine.UI.Toggle)c;
        script.interactable = reader.Read<System.Boolean>();
        script.enabled = reader.Read<System.Boolean>();
        script.hideFlags = reader.Read<HideFlags>();
	}
}
