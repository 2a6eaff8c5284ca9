using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts textures into UITextures by asset path. A path with no texture asset gets a blank texture
/// named after the path, as missing art is; textures are kept by path.
/// </summary>
public class BuilderFactory
{
	static BuilderFactory _instance;

	readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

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
	/// Sets the texture at the path on the target, then calls back with whether the asset was there.
	/// </summary>
	public void HandyBuild(UITexture target, string path, Action<bool> onBuilt = null)
	{
		Texture texture;
		bool found = true;
		if (!m_Textures.TryGetValue(path, out texture))
		{
			texture = Resources.Load(path, typeof(Texture)) as Texture;
			if (texture == null)
			{
				found = false;
				texture = new Texture();
				texture.name = path;
			}
			m_Textures[path] = texture;
		}
		if (target != null)
		{
			target.mainTexture = texture;
		}
		if (onBuilt != null)
		{
			onBuilt(found);
		}
	}
}
