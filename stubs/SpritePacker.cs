// Stand-in for the two types of the sprite-packer plug-in that SpAtlas comes from: plain types.
public class SpSource
{
}

public enum SpPadStyle
{
}
