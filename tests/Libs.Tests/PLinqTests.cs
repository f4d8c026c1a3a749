using Xunit;
public class PLinqTests { [Fact] public void T() { Assert.True(true); } }
