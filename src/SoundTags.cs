/*
 * Holds sound names the motor hands to SFXManager.
 */
using System;

[Serializable]
public class SoundTags
{
    public string jumpSound_;
    public string landSound_;
    public string runSound_;
    public string walkSound_;
}
