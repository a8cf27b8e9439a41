using UnityEngine;
using Xunit;
public class Smoke : Game
{
    [Fact]
    public void Floors()
    {
        var d = Obj("d", new Vector3(1, 0, 1), typeof(damagefloor), typeof(BoxCollider));
        Run(0.1f);
        Assert.Equal(-0.6f, d.transform.position.y, 3);
    }
}
