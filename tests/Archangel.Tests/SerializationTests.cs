/*
 * Builds a deck configuration in memory, saves it, and checks that it loads back intact from its
 * scrambled copy by deck number alone. Tests in the assembly run one at a time because they share
 * statics such as Application.dataPath.
 */
using System.IO;
using System.Collections.Generic;
using Archangel.BooleanEquation;
using Archangel.GameItems;
using Archangel.Serialization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Archangel.Tests
{
    public class SerializationTests
    {
        [Fact]
        public void SavedDeckLoadsBackFromItsScrambledCopy()
        {
            string data = Directory.CreateTempSubdirectory().FullName;
            // Save and load both resolve under Application.dataPath, so pointing it at a fresh
            // temp folder keeps the test away from the repository's Assets.
            Application.dataPath = data;
            Directory.CreateDirectory(Path.Combine(data, "Resources/DeckConfigs/DeckStructs"));
            // The trigger's equation reads as "flag Deck_7.Hall.Door is Open and Key is not held".
            // Its nesting makes the round trip rebuild each operand type.
            var equation = new EquationItem { Item = new AndOperator { Operands = new List<EquationItem> {
                new FlagOperand { Flag = "Deck_7.Hall.Door", Value = "Open" },
                new InventoryItemOperand { Value = "Key", Invert = true } } } };
            var deck = new DeckConfiguration { HomePlace = "Hall", Videos = new List<VideoInfo>(), Places = new List<PlaceInfo> {
                new PlaceInfo { StateKey = "Hall", ActiveItems = new List<ActiveItemInfo>(), Views = new List<ViewStateInfo> {
                    new ViewStateInfo { Key = "Dark", File = "Hall_Dark", ActiveItems = new List<ActiveItemInfo>(), Triggers = new List<TriggerInfo> {
                        new TriggerInfo { Type = "Enter", Actions = new List<ActionInfo>(), StatusEquation = equation } } } } } } };

            GameSerializer.SaveDeckConfiguration(deck, Path.Combine(data, "Deck_7.xml"), "Deck_7");

            string scrambled = File.ReadAllText(Path.Combine(data, "Resources/DeckConfigs/DeckStructs/Deck_7.txt"));
            // The absence of any '<' shows this copy is not plain XML.
            Assert.DoesNotContain("<", scrambled);
            Assert.Contains("StateKey=\"Hall\"", File.ReadAllText(Path.Combine(data, "Deck_7.xml")));
            // Only the number 7 is given here, so this load must locate the Deck_7 copy under
            // dataPath by itself.
            DeckConfiguration loaded = GameSerializer.LoadDeckConfiguration(7);
            ViewStateInfo view = loaded.Places[0].Views[0];
            Assert.Equal(("Hall", "Hall", "Hall_Dark"), (loaded.HomePlace, loaded.Places[0].StateKey, view.File));
            var and = Assert.IsType<AndOperator>(view.Triggers[0].StatusEquation.Item);
            Assert.Equal("Deck_7.Hall.Door", Assert.IsType<FlagOperand>(and.Operands[0]).Flag);
            Assert.True(Assert.IsType<InventoryItemOperand>(and.Operands[1]).Invert);
        }
    }
}
