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
	/// As HandyBuild; textures are neither cached nor resized here, so the two flags change nothing.
	/// </summary>
	public void HandyBuild(UITexture target, string path, Action<bool> onBuilt, bool cache, bool resize)
	{
		HandyBuild(target, path, onBuilt);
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

	/// <summary>
	/// As HandyBuild; the flags change nothing here either.
	/// </summary>
	public void Build(UITexture target, string path, Action<bool> onBuilt, bool useCache, bool makePixelPerfect, bool keepSize)
	{
		HandyBuild(target, path, onBuilt);
	}
}
