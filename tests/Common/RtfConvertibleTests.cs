/*
 * Checks DefaultRtfConvertible, which returns the RTF text it was built with and no images, and
 * RtfConvertibleCollection, which refuses null items and compares items by reference.
 */
using System;
using BrireVel.Common;
using Xunit;

namespace BrireVel.Tests.Common
{
    public class RtfConvertibleTests
    {
        [Fact]
        public void DefaultRtfConvertible_GivesItsRtfAndNoImages()
        {
            DefaultRtfConvertible item = new DefaultRtfConvertible(@"{\rtf1 a}", 7);

            Assert.Equal(@"{\rtf1 a}", item.ToRtf());
            Assert.False(item.ContainRtfImages());
            Assert.Empty(item.ImagesForRtf());
            Assert.True(item.AppendNewLine);
        }

        [Fact]
        public void Collection_RefusesNullsAndFindsByReference()
        {
            RtfConvertibleCollection list = new RtfConvertibleCollection();
            DefaultRtfConvertible first = new DefaultRtfConvertible("x");

            list.Add(first);
            Assert.Throws<ArgumentNullException>(() => list.Add(null));
            Assert.Throws<ArgumentNullException>(() => list.Insert(0, null));
            // AddRange adds the items before the null one and then throws, so the list ends up
            // with two items rather than one.
            Assert.Throws<ArgumentNullException>(() => list.AddRange(new IRtfConvertible[] { new DefaultRtfConvertible("y"), null }));

            Assert.Equal(2, list.Count);
            Assert.True(list.Contains(first));
            // An item with the same text is a different object, so it is not found.
            Assert.False(list.Contains(new DefaultRtfConvertible("x")));
            Assert.Equal(0, list.IndexOf(first));
        }
    }
}
