/*
 * A Level holding one path, made of two nodes, a line and one wave rule, goes through
 * MainSerializator to an XML string and back; the second serialization must match the first string
 * exactly, and chosen fields are checked one by one. A second test checks which exception type
 * comes out for empty input and for XML that is cut off inside an open element.
 */
namespace Game.Tests
{
    using System;
    using System.Collections.Generic;
    using Xunit;

    public class SerializerTests
    {
        [Fact]
        public void LevelWrittenBySerializerReadsBackEqual()
        {
            var path = new LevelInfo.Path();
            path.Nodes.Add(new Node(1.5f, -2f, 0.5f));
            path.Nodes.Add(new Node(3f, 4f, 0.3f));
            path.Lines.Add(new Line { Shadow = 2, Layer = 1 });
            path.WaveRules.Add(new WaveRules(70, 400, 2, new MobsInfo(30, 4, 5, new[] { 1, 2, 3, 4, 5, 6 }, new[] { 0, 1, 0, 1, 0, 1 })));
            var level = new Level(new LevelSettings(7, 2, 3, 90, "b-02", 100, 200, 300, new Node(0f, -3f, 0.5f), new Node(2f, -3f, 0.5f), true, "c-01"),
                new List<LevelInfo.Path> { path });

            string xml = MainSerializator.Serialize(level);
            Level back = MainSerializator.Deserialize<Level>(xml);

            // Comparing the two XML strings checks every serialized field at once, so any field
            // lost or altered on the way back fails here even though only a few fields are
            // asserted below.
            Assert.Equal(xml, MainSerializator.Serialize(back));
            Assert.Equal(7, back.LevelSettings.Number);
            Assert.Equal("c-01", back.LevelSettings.IdComics);
            Assert.Equal(2, back.Paths[0].Nodes.Count);
            Assert.Equal(4f, back.Paths[0].Nodes[1].Y);
            Assert.Equal(400, back.Paths[0].WaveRules[0].DraftPosition);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, back.Paths[0].WaveRules[0].MobsInfo.Sequences);
        }

        [Fact]
        public void EmptyOrMalformedFileIsRefusedAsTheCodeSays()
        {
            // Empty input gives a NullReferenceException, while the truncated document gives an
            // InvalidOperationException.
            Assert.Throws<NullReferenceException>(() => MainSerializator.Deserialize<Level>(""));
            Assert.Throws<InvalidOperationException>(() => MainSerializator.Deserialize<Level>("<Level><LevelSettings>"));
        }
    }
}
