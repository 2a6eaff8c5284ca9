/*
 * Loads the artifact table keyed on its "ID" column and serves rows by internal id only. Get
 * returns null for an unknown id, before BuildDB, or after Clear drops both maps.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The artifacts, by internal id.
/// </summary>
public class ConfigArtifact
{
	Dictionary<string, ArtifactInfo> byId;
	Dictionary<int, ArtifactInfo> dicByUniqueId;
	ConfigParse parse = new ConfigParse();

	public void BuildDB(object res)
	{
		parse.Parse<ArtifactInfo, string>(res as Hashtable, "ID", out byId, out dicByUniqueId);
	}

	public ArtifactInfo Get(int internalId)
	{
		ArtifactInfo info;
		return dicByUniqueId != null && dicByUniqueId.TryGetValue(internalId, out info) ? info : null;
	}

	public void Clear()
	{
		byId = null;
		dicByUniqueId = null;
	}
}
