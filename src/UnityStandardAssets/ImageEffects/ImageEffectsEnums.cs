/*
 * Option enums for bloom and lens-flare image effects; each starts at 0, so its first member is
 * the default.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum BloomScreenBlendMode
    {
        Screen,
        Add,
    }

    public enum HDRBloomMode
    {
        Auto,
        On,
        Off,
    }

    public enum LensflareStyle34
    {
        Ghosting,
        Anamorphic,
        Combined,
    }

    public enum TweakMode34
    {
        Basic,
        Complex,
    }
}
