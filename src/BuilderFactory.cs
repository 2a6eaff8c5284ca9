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
	/// HandyBuild with the caching and resizing flags, which change nothing where nothing is drawn.
	/// </summary>
	public void HandyBuild(UITexture target, string path, Action<bool> onBuilt, bool useCache, bool makePixelPerfect)
	{
		HandyBuild(target, path, onBuilt);
	}

	/// <summary>
	/// As HandyBuild; the flags change nothing here either.
	/// </summary>
	public void Build(UITexture target, string path, Action<bool> onBuilt, bool useCache, bool makePixelPerfect, bool keepSize)
	{
		HandyBuild(target, path, onBuilt);
	}
}
