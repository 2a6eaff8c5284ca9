using System;
using UnityEngine;

/// <summary>
/// Puts textures into UITextures by asset path (a missing texture is blank art named after it).
/// </summary>
public class BuilderFactory
{
	static BuilderFactory _instance;

	public static BuilderFactory Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new BuilderFactory();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Sets the texture at the path on the target, then calls back with whether there was one.
	/// </summary>
	public void HandyBuild(UITexture target, string path, Action<bool> onBuilt = null)
	{
		Texture texture = Resources.Load(path, typeof(Texture)) as Texture;
		if (target != null)
		{
			target.mainTexture = texture;
		}
		if (onBuilt != null)
		{
			onBuilt(texture != null);
		}
	}

	/// <summary>
	/// Takes the texture off the target.
	/// </summary>
	public void Release(UITexture target)
	{
		if (target != null)
		{
			target.mainTexture = null;
		}
	}
}
