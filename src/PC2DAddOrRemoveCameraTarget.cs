/// <summary>
/// What a camera target clip of the timeline does when playback reaches it.
/// </summary>
public enum PC2DAddOrRemoveCameraTarget
{
    add,
    remove
}
