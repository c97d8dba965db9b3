/*
 * Declares one initialised field for each closed List or Stack type over the model classes, so
 * those constructed generic types appear in compiled code; the class has no members besides these
 * private fields.
 */
using System.Collections.Generic;
using BrareNia.Attachment;

/// <summary>
/// 这个类是为了确保在IOS下面能通过，IOS编译器会做一些优化，只有被代码引用的泛型链会真正被构建。确保被用到就可以了。
/// </summary>
namespace BrareNia
{
    class _AOTGeneric
    {
        List<GaiaRoom> rooms = new List<GaiaRoom>();
        List<GaiaWall> walls = new List<GaiaWall>();
        List<GaiaPoint> points = new List<GaiaPoint>();
        List<Comment> comments = new List<Comment>();
        List<DoubleFaceAttachment> doubleFaceAttachments = new List<DoubleFaceAttachment>();
        List<RoomFloorMark> roomFoorMarks = new List<RoomFloorMark>();
        List<WallMark> wallMarks = new List<WallMark>();
        Stack<DrawingResult> stackDrawingReulst = new Stack<DrawingResult>();

    }
}
