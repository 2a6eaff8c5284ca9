/// <summary>
/// A component of a pooled prefab: PrefabManager calls OnInitialize when it hands the object out
/// and OnFinalize when the object goes back to the pool.
/// </summary>
public interface IRecycle
{
	void OnInitialize();

	void OnFinalize();
}
