/*
 * Checks two standalone pieces without any scene: the countdown label and the shoot packet's JSON
 * round trip. Counter resets the engine and puts a UILabel and a DecreaseCountLabel on the same
 * object, with a separate listener.
 */
using LitJson;
using UnityEngine;
using Xunit;

public class SmallPartsTests
{
    class EndListener : MonoBehaviour
    {
        public int ended;

        /// <summary>
        /// The counter reaches this by its method name, through the game object it is given.
        /// </summary>
        void OnEnd() => ended++;
    }

    static (UILabel, DecreaseCountLabel, EndListener) Counter()
    {
        Engine.Reset();
        GameObject go = new GameObject("Count");
        UILabel label = go.AddComponent<UILabel>();
        return (label, go.AddComponent<DecreaseCountLabel>(), new GameObject("Listener").AddComponent<EndListener>());
    }

    [Fact]
    public void CountdownLabelCountsDownAsFramesPassThenTellsTheListener()
    {
        (UILabel label, DecreaseCountLabel counter, EndListener listener) = Counter();
        // The count falls linearly over the duration. From 1,000 over 2 seconds it shows 500 after
        // 1 second, and it reaches 0 and notifies once just after 2 seconds.
        counter.StartCoroutine(counter.StartCounter(1000, 2f, listener.gameObject, "OnEnd"));
        Assert.Equal("1,000", label.text);
        Engine.Run(1f);
        Assert.Equal("500", label.text);
        Assert.Equal(0, listener.ended);
        Engine.Run(1.1f);
        Assert.Equal("0", label.text);
        Assert.Equal(1, listener.ended);

        // A zero duration finishes at once: the label shows 0 and the listener is told
        // immediately.
        counter.StartCoroutine(counter.StartCounter(1000, 0f, listener.gameObject, "OnEnd"));
        Assert.Equal("0", label.text);
        Assert.Equal(2, listener.ended);
    }

    [Fact]
    public void PacketRoundTripsWithItsHeaderReadFirst()
    {
        string json = JsonMapper.ToJson(new Packet_ShootBullet { header = "ShootBullet", rotX = "1.5", rotY = "-2", rotZ = "0", hitX = "3.25", hitY = "4", hitZ = "5" });
        // Deserializing as JsonPacketBase reads just the header from the full packet. That lets
        // the header be read before the concrete type is chosen.
        Assert.Equal("ShootBullet", JsonMapper.ToObject<JsonPacketBase>(json).header);
        Packet_ShootBullet shot = JsonMapper.ToObject<Packet_ShootBullet>(json);
        Assert.Equal(("1.5", "-2", "3.25", "5"), (shot.rotX, shot.rotY, shot.hitX, shot.hitZ));
    }
}
