using Xunit;

public class ValueStackTests
{
    [Fact]
    public void SumAndMaxKeepOneValuePerSource()
    {
        var stack = new IntValueStack();
        object a = new object(), b = new object();
        stack.Add(a, 3);
        stack.Add(b, 5);
        stack.Add(a, 4);
        Assert.Equal(9, stack.Sum);
        Assert.Equal(5, stack.Max);
        stack.Remove(b, 5);
        Assert.Equal(4, stack.Sum);
    }
}
