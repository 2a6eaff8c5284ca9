/*
 * Checks small components that act each frame: sorting modifiers applied to a renderer and its
 * child, a position setter that takes a sibling's place while another object is hidden, and root
 * motion driven by an animator float. Objects are built in code, and Frames runs the update loop
 * so each component's per-frame code runs between assertions.
 */
using UnityEngine;
using Xunit;

public class ComponentTests : SceneTest
{
	[Fact]
	public void SortingModifiersSetTheirRenderersWhenTheyRun()
	{
		GameObject root = new GameObject("Tile");
		Renderer a = root.AddComponent<MeshRenderer>();
		Renderer b = new GameObject("Child").AddComponent<SpriteRenderer>();
		// The sprite renderer sits under root, so the modifiers must reach child renderers as well
		// as the root's own.
		b.transform.parent = root.transform;
		RendererSortingLayerIdModifier layer = root.AddComponent<RendererSortingLayerIdModifier>();
		RendererSortingOrderModifier order = root.AddComponent<RendererSortingOrderModifier>();
		layer.SortingLayerName = "PVPUI";
		order.SortingOrder = 5;
		// One frame applies both the layer and the order to both renderers.
		Frames(1);
		Assert.Equal(new[] { "PVPUI", "PVPUI" }, new[] { a.sortingLayerName, b.sortingLayerName });
		Assert.Equal(new[] { 5, 5 }, new[] { a.sortingOrder, b.sortingOrder });
		// The layer is forced every frame; the order only when the modifier's own value changes.
		a.sortingLayerName = "Default";
		a.sortingOrder = 1;
		Frames(1);
		Assert.Equal("PVPUI", a.sortingLayerName);
		Assert.Equal(1, a.sortingOrder);

		SortingOrderModifier single = new GameObject("Banner").AddComponent<SortingOrderModifier>();
		// The modifier runs one frame with no target; the values assigned afterwards still take
		// effect on the next frame.
		Frames(1);
		single.target = b;
		single.sortingLayer = "Overlay";
		single.sortingOrder = 9;
		Frames(1);
		Assert.Equal("Overlay", b.sortingLayerName);
		Assert.Equal(9, b.sortingOrder);
	}

	[Fact]
	public void PositionSetterFollowsItsSiblingWhileTheOtherIsHidden()
	{
		Transform panel = new GameObject("Panel").transform;
		GameObject anchor = new GameObject("Anchor");
		GameObject status = new GameObject("Status");
		PositionAutoSetter setter = new GameObject("Label").AddComponent<PositionAutoSetter>();
		foreach (GameObject go in new[] { anchor, status, setter.gameObject })
		{
			go.transform.parent = panel;
		}
		anchor.transform.localPosition = new Vector3(50, 0, 0);
		setter.transform.localPosition = new Vector3(0, 20, 0);
		setter.posDependenceObj = anchor;
		setter.statusDependenceObj = status;
		Frames(2);
		// While status is active, the label keeps its own position, (0, 20, 0).
		Assert.Equal(new Vector3(0, 20, 0), setter.transform.localPosition);
		status.SetActive(false);
		Frames(1);
		// Hiding status moves the label to the anchor's (50, 0, 0) and keeps the old position in
		// PrevObjPosition, which showing status again restores.
		Assert.Equal(new Vector3(50, 0, 0), setter.transform.localPosition);
		Assert.Equal(new Vector3(0, 20, 0), setter.PrevObjPosition);
		status.SetActive(true);
		Frames(1);
		Assert.Equal(new Vector3(0, 20, 0), setter.transform.localPosition);
		// After the setter is destroyed, hiding status again must log no error.
		Object.Destroy(setter.gameObject);
		Frames(1);
		status.SetActive(false);
		Frames(1);
		Assert.Empty(Errors);
	}

	[Fact]
	public void RootMotionMovesAlongZByRunspeed()
	{
		GameObject runner = new GameObject("Runner");
		runner.AddComponent<Animator>().SetFloat("Runspeed", 3f);
		runner.AddComponent<TestProJect>();
		Frames(30);
		// After 30 frames at Runspeed 3 the runner is expected at z = 3 to three decimals, with no
		// movement along x.
		Assert.Equal(3f, runner.transform.position.z, 3);
		Assert.Equal(0f, runner.transform.position.x);
	}
}
