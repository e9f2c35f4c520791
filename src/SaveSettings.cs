/*
 * Typed settings stored through ES2 under a string key. Each subclass's Value loads the stored
 * value when the key exists and otherwise returns defaultValue, and each assignment saves at once.
 * After Delete, reads fall back to the default. SaveSettingInt also converts implicitly to int.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable, InlineProperty]
public abstract class SaveSetting<T>
{
	public string key;
	public T defaultValue;
	[ShowInInspector]
	public abstract T Value { get; set; }
	[Button(ButtonSizes.Medium)]
	public void Delete()
	{
		ES2.Delete(key);
	}
    public override string ToString()
    {
        return Value.ToString();
    }
}

[Serializable]
public class SaveSettingFloat : SaveSetting<float>
{
	public override float Value
	{
		get
		{
			return ES2.Exists(key) ? ES2.Load<float>(key) : defaultValue;
		}
		set
		{
			ES2.Save<float>(value, key);
		}
	}
}

[Serializable]
public class SaveSettingInt : SaveSetting<int>
{
	public override int Value
	{
		get
		{
			return ES2.Exists(key) ? ES2.Load<int>(key) : defaultValue;
		}
		set
		{
			ES2.Save<int>(value, key);
		}
	}
	public static implicit  operator int (SaveSettingInt me)
    {
        return me.Value;
    }
}

[Serializable]
public class SaveSettingString : SaveSetting<string>
{
	public override string Value
	{
		get
		{
			return ES2.Exists(key) ? ES2.Load<string>(key) : defaultValue;
		}
		set
		{
			ES2.Save<string>(value, key);
		}
	}
}
