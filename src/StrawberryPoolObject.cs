/*
 * Swaps a pooled object's materials to match the environment of the block it is placed in, and
 * restores them before the object returns to the pool. After placement, every shared material
 * found as a baseMaterial in materialSwitches that has an entry for the active environment is
 * replaced. The sub-mesh slot and the switch index of each swap are recorded under the renderer's
 * position. Before removal, those records are replayed to write the base materials back, then
 * emptied. The renderers and record buffers are gathered once and reused across pool cycles.
 */
using UnityEngine;
using SBS.Neverending;
using SBS.Core;
using StrawberryShortcake;

[AddComponentMenu("Strawberry Shortcake/Neverending/StrawberryPoolObject")]
public class StrawberryPoolObject : NeverendingPoolObject<StrawberryObjects>
{
	[System.Serializable]
	public struct EnvAndMaterial
	{
		public StrawberryEnv environment;
		public Material material;
	}
	[System.Serializable]
	public struct MaterialSwitch
	{
		public Material baseMaterial;
		public EnvAndMaterial[] otherMaterials;
	}
	public MaterialSwitch[] materialSwitches;
	protected Renderer[] renderers;
	protected struct MatChange
	{
		public int count;
		/// <summary>
		/// Each entry holds the sub-mesh slot (First) and the materialSwitches index (Second) of
		/// one swapped material.
		/// </summary>
		public Tuple<int, int>[] indices;
		public MatChange(int bufferSize)
		{
			count = 0;
			indices = new Tuple<int, int>[bufferSize];
		}
		public void AddChange(int subMeshIndex, int switchIndex)
		{
			Asserts.Assert(count < indices.Length);
			indices[count++] = new Tuple<int, int>(subMeshIndex, switchIndex);
		}
	}
	protected MatChange[] matChanged;

	private void PoolObject_AfterPlacing()
	{
		if (null == placeholder)
		{
			return;
		}

		StrawberryBlock block = placeholder.GetComponentInParents<StrawberryBlock>();
		if (block.GetActiveConfigurationIndex() == -1)
		{
			return;
		}

		if (materialSwitches == null || materialSwitches.Length == 0)
		{
			return;
		}

		StrawberryEnv env = block.GetActiveEnvironment();

		// Gathered once, including inactive children, so the renderer order and the matChanged
		// slots stay aligned across placements.
		if (null == renderers)
		{
			renderers = GetComponentsInChildren<Renderer>(true);
			int count = renderers.Length;
			matChanged = new MatChange[count];
			for (int i = 0; i < count; i++)
			{
				// Each renderer can record at most four swapped slots; a fifth trips the assert in
				// AddChange.
				matChanged[i] = new MatChange(4);
			}
		}

		int rendererIndex = 0;
		foreach (Renderer renderer in renderers)
		{
			Material[] mats = renderer.sharedMaterials;
			for (int i = 0, mlen = mats.Length; i < mlen; i++)
			{
				int switchIndex = System.Array.FindIndex(materialSwitches, delegate(MaterialSwitch s) { return s.baseMaterial == mats[i]; });
				if (switchIndex == -1)
				{
					continue;
				}

				int emIndex = System.Array.FindIndex(materialSwitches[switchIndex].otherMaterials, delegate(EnvAndMaterial em) { return em.environment == env; });
				if (emIndex == -1)
				{
					continue;
				}

				// MatChange is a struct, so it is copied out, changed, and written back; without
				// the write-back the recorded count would be lost.
				MatChange mChange = matChanged[rendererIndex];
				mChange.AddChange(i, switchIndex);
				matChanged[rendererIndex] = mChange;

				mats[i] = materialSwitches[switchIndex].otherMaterials[emIndex].material;
			}

			// The edited array must be assigned back to sharedMaterials for the swap to reach the
			// renderer.
			renderer.sharedMaterials = mats;
			rendererIndex++;
		}
	}

	private void PoolObject_BeforeRemoving()
	{
		if ((null == placeholder) || (null == materialSwitches) || (materialSwitches.Length == 0) || (null == matChanged))
		{
			return;
		}

		for (int j = 0, jlen = matChanged.Length; j < jlen; j++)
		{
			MatChange mChange = matChanged[j];
			int changeCount = mChange.count;
			// Renderers with no recorded swaps, or destroyed ones, are skipped.
			if (changeCount == 0 || null == renderers[j])
			{
				continue;
			}

			Material[] materials = renderers[j].sharedMaterials;
			for (int i = 0; i < changeCount; i++)
			{
				Tuple<int, int> changed = mChange.indices[i];
				materials[changed.First] = materialSwitches[changed.Second].baseMaterial;
			}

			renderers[j].sharedMaterials = materials;
			// Zeroing count lets the next placement record its swaps from the start of the buffer.
			mChange.count = 0;
			matChanged[j] = mChange;
		}
	}
}
