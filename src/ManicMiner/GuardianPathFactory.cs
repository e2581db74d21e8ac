/*
 * Builds a guardian's movement path from its XML description. Orientation, direction and speed
 * come from the path node. The Block child gives the start position and travel limits, and the
 * Frame child gives the animation frame range. Min and Max default to the start position on the
 * moving axis, so a node without them gives a path that never leaves its starting block.
 */
namespace MisaRia.Games.ManicMiner
{
    using MisaRia.Games.Library;
    using System.Xml;

    static class GuardianPathFactory
    {
        public static IGuardianPath ConstructPath(IGuardian guardian, XmlNode pathNode)
        {
            Orientation orientation = ConfigHelper.GetOrientationFromNode(pathNode);
            Direction direction = ConfigHelper.GetDirectionFromNode(pathNode); 
            Speed speed = ConfigHelper.GetSpeedFromNode(pathNode);

            XmlNode block = pathNode["Block"];
            BlockVector2 position = ConfigHelper.GetBlockPositionFromNode(block);

            // Horizontal paths move along columns and all others along rows; a vertical guardian
            // at row 5, column 12 gets 5 as both default limits.
            int initialBlock = (orientation == Orientation.Horizontal ? position.Col : position.Row);
            int minBlock = ConfigHelper.GetIntFromNode(block, "Min", initialBlock);
            int maxBlock = ConfigHelper.GetIntFromNode(block, "Max", initialBlock);

            XmlNode frame = pathNode["Frame"];
            // Initial serves only as the default for Min and is not passed to the path itself.
            int initialFrame = ConfigHelper.GetIntFromNode(frame, "Initial");
            int minFrame = ConfigHelper.GetIntFromNode(frame, "Min", initialFrame);
            // The path receives a frame count, not a maximum frame, so with Min 4 and Count 4 it
            // uses frames 4 to 7.
            int frameCount = ConfigHelper.GetIntFromNode(frame, "Count");

            return new GuardianPath(
                guardian, orientation, direction, speed, 
                position,
                minBlock, maxBlock,
                minFrame, frameCount);
        }
    }
}
