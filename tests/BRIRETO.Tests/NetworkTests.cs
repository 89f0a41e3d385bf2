using System;
using System.IO;
using Xunit;

namespace BRIRETO.Tests
{
	public class NetworkTests
	{
		/// <summary>
		/// Pattern i is trained towards output i.
		/// </summary>
		private static readonly string[] Patterns = { "1100", "0011", "1010" };

		private static BPN Trained(int pEpochs)
		{
			// As asserted after loading: 4 inputs, 1 hidden layer of 6 nodes, and 3 outputs.
			BPN network = new BPN(Demo.Z, 4, 1, 6, 3, 1, 0);
			network.LearningRate = 1;
			for (int epoch = 0; epoch < pEpochs; epoch++)
			{
				for (int i = 0; i < Patterns.Length; i++)
				{
					network.InputOneBitPatternToNetwork(Patterns[i]);
					network.ForwardPropagateInputPattern();
					// The target is set after the forward pass and before BackPropagate, which
					// learns from it.
					network.SetNetworkOutputTargetValue(i, 1);
					network.BackPropagate();
				}
			}
			return network;
		}

		/// <summary>
		/// Measuring also trains, because each pattern is back-propagated. Every call changes the
		/// weights.
		/// </summary>
		private static double Error(BPN pNetwork)
		{
			double error = 0;
			for (int i = 0; i < Patterns.Length; i++)
			{
				pNetwork.InputOneBitPatternToNetwork(Patterns[i]);
				pNetwork.ForwardPropagateInputPattern();
				pNetwork.SetNetworkOutputTargetValue(i, 1);
				pNetwork.BackPropagate();
				error += pNetwork.NetworkError;
			}
			return error;
		}

		[Fact]
		public void TrainingLowersTheErrorAndTheTargetWins()
		{
			BPN network = Trained(0);
			double before = Error(network);
			// Trains for 500 epochs through Error.
			for (int epoch = 0; epoch < 500; epoch++)
			{
				Error(network);
			}

			Assert.True(Error(network) < before);
			// TotalNetworkError adds up across BackPropagate calls. Arguments run left to right,
			// so Error's pass finishes before the total is read; swapping them would read 0.
			network.TotalNetworkError = 0;
			Assert.Equal(Error(network), network.TotalNetworkError, 12);
			for (int i = 0; i < Patterns.Length; i++)
			{
				network.InputOneBitPatternToNetwork(Patterns[i]);
				network.ForwardPropagateInputPattern();
				Assert.Equal(i, network.GetNetworkOutputWithHighestValue());
			}
		}

		[Fact]
		public void SavedNetworkLoadsBackWithTheSameOutputs()
		{
			BPN network = Trained(50);
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".nn");
			network.SaveNetworkToXMLFile(file);
			BPN loaded = new BPN(Demo.Z, file);
			// The file is gone before any use, so the loaded network needs nothing more from disk.
			File.Delete(file);

			Assert.Equal(new[] { 4, 1, 6, 3 }, new[] { loaded.TotalInputNodes, loaded.TotalHiddenLayers, loaded.TotalHiddenNodesPerLayer, loaded.TotalOutputNodes });
			network.InputOneBitPatternToNetwork("1010");
			network.ForwardPropagateInputPattern();
			loaded.InputOneBitPatternToNetwork("1010");
			loaded.ForwardPropagateInputPattern();
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(network.GetNetworkOutputValue(i), loaded.GetNetworkOutputValue(i), 12);
			}
		}

		[Fact]
		public void DisqualifiedOutputsAreSkippedUntilDescriptionsAreCleared()
		{
			BPN network = Trained(200);
			network.InputOneBitPatternToNetwork("1100");
			network.ForwardPropagateInputPattern();
			double value = 0;

			// A disqualified output is passed over when the winner is chosen, until
			// InitializeNetworkDescriptions clears the mark.
			network.SetWinnerDisqualify(0);
			Assert.NotEqual(0, network.GetWinnerQualify(ref value));
			network.InitializeNetworkDescriptions();
			Assert.Equal(0, network.GetWinnerQualify(ref value));
			// The ref argument receives the winning output's value.
			Assert.Equal(network.GetNetworkOutputValue(0), value);
		}

		[Fact]
		public void EngineMapsWinnersToCodesAndRefusesBadFiles()
		{
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
			Trained(300).SaveNetworkToXMLFile(Path.Combine(folder, "n.nn"));
			// The network has 3 outputs, so the 3-item map fits and the 4-item map is refused.
			foreach (int length in new[] { 3, 4 })
			{
				Mapping map = new Mapping(length);
				for (int i = 0; i < length; i++)
				{
					((MapItem)map.MapList[i]).CodeValue = 'a' + i;
				}
				new MappingSerialize().SaveToFile(map, Path.Combine(folder, length + ".map"));
			}

			Engine engine = new Engine(Demo.Z, Path.Combine(folder, "n.nn"), Path.Combine(folder, "3.map"));
			engine.NN.InputOneBitPatternToNetwork("0011");
			engine.NN.ForwardPropagateInputPattern();
			// "0011" is pattern 1, which maps to item 1, code 'a' + 1 = 'b'.
			Assert.Equal(1, engine.GetTargetValue());
			Assert.Equal('b', engine.ToCode());
			Assert.Equal('b', engine.ToChar(1));
			Assert.Equal(engine.NN.GetNetworkOutputValue(1), engine.GetResultFromCode('b'));

			Exception length4 = Assert.Throws<Exception>(() => new Engine(Demo.Z, Path.Combine(folder, "n.nn"), Path.Combine(folder, "4.map")));
			Assert.Contains("Unable to register network file", length4.Message);
			Exception missing = Assert.Throws<Exception>(() => new Engine(Demo.Z, Path.Combine(folder, "none.nn"), Path.Combine(folder, "3.map")));
			Assert.Contains("Network File not found", missing.Message);
			Directory.Delete(folder, true);
		}

		[Fact]
		public void LinkWeightsRoundTripThroughTheirText()
		{
			Node node = new Node(1, 2, 3);
			string weights = node.CompressLinkWeightList();
			Node copy = new Node(1, 2, 3);
			copy.ExpandLinkWeightList(weights);

			// Three '/' characters, one for each of the three links.
			Assert.Equal(3, weights.Split('/').Length - 1);
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(((Link)node.LinkList[i]).LinkWeight, ((Link)copy.LinkList[i]).LinkWeight, 14);
			}
		}

		[Fact]
		public void RandomIntegersComeFromTheRange()
		{
			var drawn = new System.Collections.Generic.HashSet<int>();
			for (int i = 0; i < 200; i++)
			{
				// Both bounds are inclusive, and more than two distinct values rule out a stuck
				// generator.
				int value = Utilities.GetRandomInt(0, -10, 10);
				Assert.InRange(value, -10, 10);
				drawn.Add(value);
			}
			Assert.True(drawn.Count > 2);
		}
	}
}
