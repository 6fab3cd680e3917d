/*
 * Checks that Data reads its word tables and finds idiom pictures by name, throwing
 * KeyNotFoundException for a picture it does not have.
 */
using System.Collections.Generic;
using Xunit;

public class DataTests
{
    [Fact]
    public void WordTablesAndIdiomPictures()
    {
        var data = Data.Instance;
        Assert.Equal(new[] { "1", "一厢情愿" }, data.Array[0]);
        Assert.Equal(3, data.HeadArray.Length);
        Assert.Equal(new[] { "3", "熊猫" }, data.AnimalArray[2]);
        Assert.Equal("一叶障目", data.getSpriteByName("一叶障目").name);
        Assert.Throws<KeyNotFoundException>(() => data.getSpriteByName("不存在"));
    }
}
