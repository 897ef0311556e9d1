/*
 * Adds layer lookups to block data: either the ordered list of tutorial layers or the index of the
 * "AirBonuses" layer. After base setup, Initialize checks whether the block name contains
 * "Tutorial". If it does, each layer named "TutorialD" or "TutorialD_N" is parsed; the digit D
 * orders the layer and the digit N repeats it N times. The results are flattened into
 * tutorialLayerIndices, sorted by D. Otherwise the AirBonuses layer index is stored and
 * tutorialLayerIndices stays null, which is what IsTutorialBlock tests.
 */
using System.Collections.Generic;
using SBS.Core;

namespace StrawberryShortcake
{
	public class StrawberryBlockData : SBS.Neverending.NeverendingBlockData<StrawberryWorld, StrawberryEnv>
	{
		protected int airBonusesLayerIndex;
		protected int[] tutorialLayerIndices;

		public bool IsTutorialBlock()
		{
			return (null != tutorialLayerIndices);
		}
		
		/// <summary>
		/// Valid only when IsTutorialBlock is true.
		/// </summary>
		public int GetTutorialLayersCount()
		{
			return tutorialLayerIndices.Length;
		}

		public int GetTutorialLayerIndex(int counter)
		{
			return tutorialLayerIndices[counter];
		}

		public int GetAirBonusesLayerIndex()
		{
			return airBonusesLayerIndex;
		}
		
		public override void Initialize(SBSTuple<int, int>[] flagsAndCounts)
		{
			base.Initialize(flagsAndCounts);

			tutorialLayerIndices = null;
			if (name.IndexOf("Tutorial") > -1)
			{
				// Tutorial blocks have no air bonus layer.
				airBonusesLayerIndex = -1;
				List<SBSTuple<int, int>> tuples = new List<SBSTuple<int, int>>();

				int layerIndex = 0;
				int tutorialCount = 0;

				foreach (SBS.Neverending.NeverendingBlockConf layer in configurations)
				{
					int offset = layer.name.IndexOf("Tutorial");

					int tutorialDepth = -1;
					if (offset >= 0)
					{
						offset += "Tutorial".Length;
						Asserts.Assert(offset < layer.name.Length);
						{
							// A single character minus '0' gives the digit, so "Tutorial2" has
							// depth 2; only one digit is read.
							tutorialDepth = layer.name[offset] - '0';
							int tutorialStepsCount = 1;

							offset++;
							if (offset < layer.name.Length && layer.name[offset] == '_')
							{
								offset++;
								Asserts.Assert(offset < layer.name.Length);
								tutorialStepsCount = layer.name[offset] - '0';
								Asserts.Assert(tutorialStepsCount >= 1);
							}

							for (int stepCounter = 0; stepCounter < tutorialStepsCount; stepCounter++)
							{
								tuples.Add(new SBSTuple<int, int>(tutorialDepth, layerIndex));
							}
							tutorialCount += tutorialStepsCount;
						}
					}

					layerIndex++;
				}

				// Example: layer 0 "Tutorial2" and layer 1 "Tutorial1_3" give the pairs (2,0) and
				// three of (1,1), which become the list [1,1,1,0].
				tuples.Sort((SBSTuple<int, int> t0, SBSTuple<int, int> t1) => { return t0.First.CompareTo(t1.First); } );
				tutorialLayerIndices = new int[tutorialCount];
				int counter = 0;
				foreach (SBSTuple<int, int> tuple in tuples)
				{
					tutorialLayerIndices[counter++] = tuple.Second;
				}
			}
			else
			{
				airBonusesLayerIndex = GetLayerIndex("AirBonuses");
				Asserts.Assert(airBonusesLayerIndex > -1);
			}
		}
	}
}
