/*
 * Checks that TransExpV2 mapping Sample to Sample builds a separate object carrying the source's
 * settable property values.
 */
using Xunit;

namespace PreUninstall.Tests
{
    public class TransExpV2Tests
    {
        public class Sample
        {
            public string Name { get; set; }
            public int Count { get; set; }
            /// <summary>
            /// Has no setter, so Trans never assigns it; the copy holds 7 from its own initializer.
            /// </summary>
            public int Fixed { get; } = 7;
        }

        [Fact]
        public void TransReturnsNewInstanceWithSettableValuesCopied()
        {
            Sample source = new Sample { Name = "phrase", Count = 3 };

            Sample copy = TransExpV2<Sample, Sample>.Trans(source);

            Assert.NotSame(source, copy);
            Assert.Equal("phrase", copy.Name);
            Assert.Equal(3, copy.Count);
        }
    }
}
