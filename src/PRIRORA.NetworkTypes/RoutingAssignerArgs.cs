/*
 * Groups routing enums with IoRoutingPoint, a pair of IO style and routing point. In IoStyle, None
 * is zero, so an unset style is neither source nor destination.
 */
namespace PRIRORA.NetworkTypes
{
    public static class RoutingAssignerArgs
    {
        public enum IoStyle
        {
            None = 0,
            IOType_Source,
            IOType_Destination,
        }

        public enum RoutingPoint
        {
            None = 0,
        }

        /// <summary>
        /// Both values are fixed in the constructor and exposed through get-only properties.
        /// </summary>
        public class IoRoutingPoint
        {
            public IoRoutingPoint(IoStyle ioStyle, RoutingPoint routingPoint)
            {
                IoStyle = ioStyle;
                RoutingPoint = routingPoint;
            }

            public IoStyle IoStyle { get; }

            public RoutingPoint RoutingPoint { get; }
        }
    }
}
