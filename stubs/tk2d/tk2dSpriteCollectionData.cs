// Stand-in for 2D Toolkit's tk2dSpriteCollectionData, which src names in an interface.

public class tk2dSpriteCollectionData
{
}
