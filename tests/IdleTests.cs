using UnityEngine;
using Xunit;

public class IdleTests : Play
{
    [Fact]
    public void ModelRisesToItsUpperBoundThenSinksToTheLowerOne()
    {
        Enter(1);
        Transform model = At(8, 6, "Chess").Find("model");
        // Both bounds start at the rest height of 4, so low and high only ever record how far the
        // model bobs away from it.
        float low = 4, high = 4;
        bool rose = false, sankAfter = false;
        // 1200 frames is 20 seconds at 60 frames a second, long enough for at least one full rise
        // and fall.
        for (int frame = 0; frame < 60 * 20; frame++)
        {
            Engine.Frame();
            float y = model.position.y;
            low = y < low ? y : low;
            high = y > high ? y : high;
            rose |= y >= 4.3f;
            sankAfter |= rose && y <= 3.7f;
        }
        Assert.True(rose);
        Assert.True(sankAfter);
        Assert.InRange(low, 3.69f, 3.7f);
        Assert.InRange(high, 4.3f, 4.31f);
        // Only the inner model bobs. The piece itself stays at y = 1.
        Assert.Equal(1f, At(8, 6, "Chess").position.y);
    }
}
