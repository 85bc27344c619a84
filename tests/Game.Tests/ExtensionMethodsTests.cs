/*
 * Checks bit rotation on signed and unsigned 32- and 64-bit values, and UTF-8 conversion of chars,
 * char arrays, strings and byte ranges. A second class checks that a cache keeps the renderer
 * bounds it first reads for a collider until it is cleared.
 */
using IxnoLin.Base.ExtensionMethods;
using Xunit;

public class ExtensionMethodsTests
{
    [Fact]
    public void RotatesBitsOfEachWordSize()
    {
        // -2 has every bit set but bit 0; rotating left moves the top one into bit 0 and the zero
        // into bit 1, giving -3.
        Assert.Equal(-3, (-2).RotateLeft(1));
        Assert.Equal(0x80000000u, 0x00000001u.RotateRight(1));
        Assert.Equal(0x00000001u, 0x80000000u.RotateLeft(1));
        Assert.Equal(int.MinValue, 1.RotateRight(1));
        Assert.Equal(0x8000000000000000ul, 1ul.RotateRight(1));
        Assert.Equal(-3L, (-2L).RotateLeft(1));
        Assert.Equal(1L, long.MinValue.RotateLeft(1));
        Assert.Equal(0x12345678u, 0x12345678u.RotateLeft(0));
        // Rotating by the word size leaves the value as it was, and a negative count turns the
        // other way: 1 rotated left by -1 is the top bit.
        Assert.Equal(0x12345678u, 0x12345678u.RotateLeft(32));
        Assert.Equal(0x80000000u, 1u.RotateLeft(-1));
    }

    [Fact]
    public void ConvertsUtf8BothWays()
    {
        Assert.Equal(new byte[] { 0xC3, 0xA9 }, 'é'.ToUTF8());
        // A lone surrogate becomes the replacement character EF BF BD.
        Assert.Equal(new byte[] { 0xEF, 0xBF, 0xBD }, '\uD800'.ToUTF8());
        Assert.Equal(new byte[] { 0x61, 0xE2, 0x82, 0xAC }, new[] { 'a', '€' }.ToUTF8());
        // The two numbers are start index and count: (1, 1) encodes only the euro sign.
        Assert.Equal(new byte[] { 0xE2, 0x82, 0xAC }, new[] { 'a', '€', 'b' }.ToUTF8(1, 1));
        Assert.Equal(new byte[] { 0x68, 0xC3, 0xA9 }, "hé".ToUTF8());
        Assert.Equal(new byte[] { 0xC3, 0xA9, 0x21 }, "hé!".ToUTF8(1, 2));
        // A range past the end of the string throws.
        Assert.Throws<System.ArgumentOutOfRangeException>(() => "hé".ToUTF8(1, 5));
        Assert.Equal("hé€", new byte[] { 0x68, 0xC3, 0xA9, 0xE2, 0x82, 0xAC }.FromUTF8());
        Assert.Equal("é", new byte[] { 0x68, 0xC3, 0xA9, 0x21 }.FromUTF8(1, 2));
        // Decoding only the first byte of a two-byte sequence gives the replacement character.
        Assert.Equal("\uFFFD", new byte[] { 0xC3, 0xA9 }.FromUTF8(0, 1));
    }
}

public class RendererBoundsCacheTests
{
    [Fact]
    public void KeepsEachCollidersRendererBoundsUntilCleared()
    {
        // The engine loop is reset before and after, so objects made here do not reach other
        // tests.
        UnityEngine.EngineLoop.Reset();
        var cache = new LostPolygon.SwiftShadows.ColliderToRendererBoundsCache();
        var go = new UnityEngine.GameObject("sofa");
        var collider = go.AddComponent<UnityEngine.SphereCollider>();
        var renderer = go.AddComponent<UnityEngine.MeshRenderer>();
        renderer.boundsSize = new UnityEngine.Vector3(2, 4, 6);
        go.transform.position = new UnityEngine.Vector3(1, 0, 0);
        var other = new UnityEngine.GameObject("bare").AddComponent<UnityEngine.SphereCollider>();

        // The bounds come from the collider's renderer, centred on the object and sized as set; a
        // collider with no renderer returns false.
        Assert.True(cache.GetRendererBoundsFromCollider(collider, out var first));
        Assert.Equal(new UnityEngine.Vector3(1, 0, 0), first.center);
        Assert.Equal(new UnityEngine.Vector3(2, 4, 6), first.size);
        Assert.False(cache.GetRendererBoundsFromCollider(other, out _));

        go.transform.position = new UnityEngine.Vector3(5, 0, 0);
        Assert.True(cache.GetRendererBoundsFromCollider(collider, out var again));
        // After the object moves, the cache still returns the first bounds, centred at x 1.
        Assert.Equal(first.center, again.center);

        cache.Clear();
        Assert.True(cache.GetRendererBoundsFromCollider(collider, out var fresh));
        // After Clear the bounds are read again and follow the new position.
        Assert.Equal(new UnityEngine.Vector3(5, 0, 0), fresh.center);
        UnityEngine.EngineLoop.Reset();
    }
}
