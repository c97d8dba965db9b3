/*
 * Holds one drawing's model: a house plus eight ordered lists of rooms, walls, points and
 * attachment kinds. It registers those objects, finds them by GUID, reorders them, copies them and
 * saves and loads them as XML. Lookup methods return the stored object after binding it back to
 * this context, while the list getters return detached copies of the lists. Add and delete methods
 * are internal and guard against duplicate or missing entries. Clone and SetValues build new
 * objects and bind each one to the context that now owns it. WriteToXML and SetValues share
 * element names, so a change to one must be matched in the other.
 */
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.Runtime.Serialization;
using BrareNia.Attachment;
using System.Xml.Linq;

namespace BrareNia
{
	/// <summary>
	/// The DataContract attributes let DataContractSerializer include the private list properties,
	/// because each one carries DataMember.
	/// </summary>
	[DataContract(Namespace = "http://Gaia.example")]
	public class DataContext
	{
		/// <summary>
		/// Root element name used both when writing and when reading, so the two methods find each
		/// other's output.
		/// </summary>
		private const string _XMLElementName = "DataContext";
		/// <summary>
		/// Name of each child element inside every collection container, on both the write and the
		/// read side.
		/// </summary>
		private const string _XMLItemName = "Item";

		/// <summary>
		/// The setter is private, so only SetHouse, Clone and SetValues replace the house.
		/// </summary>
		[DataMember]
		public GaiaHouse House { get; private set; }

		[DataMember]
		private List<GaiaRoom> Rooms { get; set; }
		/// <summary>
		/// ToList returns a new list holding the same room objects, so adding or removing through
		/// the result leaves the stored list unchanged. Edits to the rooms themselves still reach
		/// the stored objects.
		/// </summary>
		public List<GaiaRoom> GetRooms()
		{
			return Rooms.ToList<GaiaRoom>();
		}

		[DataMember]
		private List<GaiaWall> Walls { get; set; }
		public List<GaiaWall> GetWalls()
		{
			return Walls.ToList<GaiaWall>();
		}

		[DataMember]
		private List<GaiaPoint> Points { get; set; }
		public List<GaiaPoint> GetPoints()
		{
			return Points.ToList<GaiaPoint>();
		}

		[DataMember]
		private List<Comment> Comments { get; set; }
		public List<Comment> GetComments()
		{
			return Comments.ToList<Comment>();
		}

		[DataMember]
		private List<DoubleFaceAttachment> DoubleFaceAttachments { get; set; }
		public List<DoubleFaceAttachment> GetDoubleFaceAttachments()
		{
			return DoubleFaceAttachments.ToList<DoubleFaceAttachment>();
		}

		/// <summary>
		/// Unlike the private lists above, this property exposes the stored list itself. The
		/// matching getter below returns a copy.
		/// </summary>
		[DataMember]
		public List<RoomFloorMark> RoomFloorMarks { get; private set; }
		public List<RoomFloorMark> GetRoomFloorMarks()
		{
			return RoomFloorMarks.ToList<RoomFloorMark>();
		}

		[DataMember]
		public List<WallMark> WallMarks { get; private set; }
		public List<WallMark> GetWallMarks()
		{
			return WallMarks.ToList<WallMark>();
		}

		[DataMember]
		public List<Beam> Beams { get; private set; }
		public List<Beam> GetBeams()
		{
			return Beams.ToList<Beam>();
		}

		/// <summary>
		/// Every list starts empty rather than null, so the Add, Delete and Get methods work on a
		/// new instance. House stays null until it is set.
		/// </summary>
		public DataContext()
		{
			Rooms = new List<GaiaRoom>();
			Walls = new List<GaiaWall>();
			Points = new List<GaiaPoint>();
			Comments = new List<Comment>();
			DoubleFaceAttachments = new List<DoubleFaceAttachment>();
			RoomFloorMarks = new List<RoomFloorMark>();
			WallMarks = new List<WallMark>();
			Beams = new List<Beam>();
		}

		/// <summary>
		/// Clear empties each list, but the house is kept.
		/// </summary>
		public void ClearRecourses()
		{
			Rooms.ForEach(t => { t = null; });
			Rooms.Clear();
			Walls.ForEach(t => { t = null; });
			Walls.Clear();
			Points.ForEach(t => { t = null; });
			Points.Clear();
			Comments.ForEach(t => { t = null; });
			Comments.Clear();
			DoubleFaceAttachments.ForEach(t => { t = null; });
			DoubleFaceAttachments.Clear();
			RoomFloorMarks.ForEach(t => { t = null; });
			RoomFloorMarks.Clear();
			WallMarks.ForEach(t => { t = null; });
			WallMarks.Clear();
			Beams.ForEach(t => { t = null; });
			Beams.Clear();
		}

		/// <summary>
		/// Gets the room.
		/// </summary>
		/// <returns>The room.</returns>
		/// <param name="guid">Room.</param>
		public GaiaRoom GetRoom(string guid)
		{
			// SingleOrDefault returns null when no GUID matches and throws if two rooms share the
			// GUID. A match is rebound to this context before it is returned.
			var room = Rooms.SingleOrDefault(t => t.GUID == guid);
			if (room != null)
				room.ResetDataContext(this);
			return room;
		}

		internal void AddRoom(GaiaRoom room)
		{
			// Contains uses the element type's equality. Adding the same room twice throws instead
			// of creating a duplicate entry.
			if (Rooms.Contains(room))
				throw new DrawingEngineeException("房间已经被加入数据.");
			Rooms.Add(room);
		}

		internal void SetHouse(GaiaHouse house)
		{
			House = house;
		}

		internal void DeleteRoom(GaiaRoom room)
		{
			// Removing a room that is not stored throws, unlike the comment, double-face and beam
			// deletes, which return quietly.
			if (!Rooms.Contains(room))
				throw new DrawingEngineeException("未找到房间");
			Rooms.Remove(room);
		}

		/// <summary>
		/// Gets the wall.
		/// </summary>
		/// <returns>The wall.</returns>
		/// <param name="guid">Wall.</param>
		public GaiaWall GetWall(string guid)
		{
			var wall = Walls.SingleOrDefault(t => t.GUID == guid);
			if (wall != null)
				wall.ResetDataContext(this);
			return wall;
		}

		internal void AddWall(GaiaWall wall)
		{
			if (Walls.Contains(wall))
				throw new DrawingEngineeException("墙已经被加入数据.");
			Walls.Add(wall);
		}

		internal void DeleteWall(GaiaWall wall)
		{
			if (!Walls.Contains(wall))
				throw new DrawingEngineeException("没有找到墙.");
			Walls.Remove(wall);
		}

		/// <summary>
		/// Gets the point.
		/// </summary>
		/// <returns>The point.</returns>
		/// <param name="guid">Point.</param>
		public GaiaPoint GetPoint(string guid)
		{
			var point = Points.SingleOrDefault(t => t.GUID == guid);
			if (point != null)
				point.ResetDataContext(this);
			return point;
		}

		/// <summary>
		/// The new point gets a sequence one above the largest existing one, with 1 as the floor.
		/// For existing sequences 3 and 7 it gets 8, and on an empty list it gets 2.
		/// </summary>
		internal void AddPoint(GaiaPoint point)
		{
			if (Points.Contains(point))
				throw new DrawingEngineeException("点已经被加入数据.");
			int maxSequene = 1;
			// The loop reads a copy of the list, so Points itself is only changed by the Add at
			// the end.
			List<GaiaPoint> points = Points.ToList();
			for (int i = 0; i < points.Count(); i++)
			{
				if (points[i].Sequence > maxSequene)
					maxSequene = points[i].Sequence;
			}
			maxSequene++;
			point.UpdateSequence(maxSequene);
			Points.Add(point);
		}

		internal void InsertWall(GaiaWall baseWall, GaiaWall wall)
		{
			// A missing baseWall, or wall itself as baseWall, is refused before wall is touched.
			if (!Walls.Contains(baseWall) || baseWall == wall)
				throw new DrawingEngineeException("没有找到墙.");
			// The wall is taken out first if it is already stored, so inserting an existing wall
			// moves it instead of duplicating it.
			if (Walls.Contains(wall))
			{
				Walls.Remove(wall);
			}
			// The base wall's index is searched after the removal, so it reflects the shortened
			// list. For example, with [A,B,C], inserting C after A removes C to leave [A,B], finds
			// A at 0, and inserts C at 1, giving [A,C,B].
			int index = 0;
			for (int i = 0; i < Walls.Count; i++)
			{
				if (Walls[i] == baseWall)
				{
					index = i;
					break;
				}
			}
			Walls.Insert(index + 1, wall);
		}

		/// <summary>
		/// Works like InsertWall, but a stored point is moved and then every sequence is renumbered
		/// to match the new order.
		/// </summary>
		internal void InsertPoint(GaiaPoint basePoint, GaiaPoint point)
		{
			if (!Points.Contains(basePoint))
				throw new DrawingEngineeException("没有找到墙.");
			if (Points.Contains(point))
			{
				Points.Remove(point);
			}
			int index = 0;
			for (int i = 0; i < Points.Count; i++)
			{
				if (Points[i] == basePoint)
				{
					index = i;
					break;
				}
			}
			Points.Insert(index + 1, point);
			// Renumbering is needed because the insert shifts every later point, and their old
			// sequence values no longer match their positions.
			RefreshAllPointsSequence();
		}

		/// <summary>
		/// Sets each point's sequence to its 0-based index. For example, [P,Q,R] get 0, 1 and 2.
		/// This numbering differs from AddPoint, which starts at 2 on an empty list.
		/// </summary>
		public void RefreshAllPointsSequence()
		{
			for (int i = 0; i < Points.Count(); i++)
			{
				Points[i].UpdateSequence(i);
			}
		}

		internal void DeletePoint(GaiaPoint point)
		{
			if (!Points.Contains(point))
				throw new DrawingEngineeException("未找到点.");
			Points.Remove(point);
		}

		/// <summary>
		/// Gets the attachment.
		/// </summary>
		/// <returns>The attachment.</returns>
		/// <param name="guid">Attachment.</param>
		public Comment GetComment(string guid)
		{
			Comment comment = Comments.SingleOrDefault(t => t.GUID == guid);
			if (comment != null)
				comment.ResetDataContext(this);
			return comment;
		}

		/// <summary>
		/// This is one of five AddAttachment overloads. The argument's type selects the list, and
		/// each overload rejects an object that is already stored.
		/// </summary>
		internal void AddAttachment(Comment attachment)
		{
			if (Comments.Contains(attachment))
				throw new DrawingEngineeException("物体已经被加入数据.");
			Comments.Add(attachment);
		}

		/// <summary>
		/// A comment that is not stored is ignored instead of causing an error.
		/// </summary>
		internal void DeleteAttachment(Comment attachment)
		{
			if (!Comments.Contains(attachment))
			{
				return;
			}
			Comments.Remove(attachment);
		}

		public DoubleFaceAttachment GetDoubleFaceAttachment(string guid)
		{
			var doubleFaceAttachment = DoubleFaceAttachments.SingleOrDefault(t => t.GUID == guid);
			if (doubleFaceAttachment != null)
				doubleFaceAttachment.ResetDataContext(this);
			return doubleFaceAttachment;
		}

		internal void AddAttachment(DoubleFaceAttachment attachment)
		{
			if (DoubleFaceAttachments.Contains(attachment))
				throw new DrawingEngineeException("物体已经被加入数据.");
			DoubleFaceAttachments.Add(attachment);
		}

		internal void DeleteAttachment(DoubleFaceAttachment attachment)
		{
			if (!DoubleFaceAttachments.Contains(attachment))
			{
				return;
			}
			DoubleFaceAttachments.Remove(attachment);
		}

		public RoomFloorMark GetRoomFloorMark(string guid)
		{
			var roomFloorMark = RoomFloorMarks.SingleOrDefault(t => t.GUID == guid);
			if (roomFloorMark != null)
				roomFloorMark.ResetDataContext(this);
			return roomFloorMark;
		}

		internal void AddAttachment(RoomFloorMark attachment)
		{
			if (RoomFloorMarks.Contains(attachment))
				throw new DrawingEngineeException("地标已经被加入数据.");
			RoomFloorMarks.Add(attachment);
		}

		/// <summary>
		/// Unlike the comment and beam overloads, a missing floor mark throws.
		/// </summary>
		internal void DeleteAttachment(RoomFloorMark attachment)
		{
			if (!RoomFloorMarks.Contains(attachment))
				throw new DrawingEngineeException("未找到地标.");
			RoomFloorMarks.Remove(attachment);
		}

		public WallMark GetWallMark(string guid)
		{
			var wallMark = WallMarks.SingleOrDefault(t => t.GUID == guid);
			if (wallMark != null)
				wallMark.ResetDataContext(this);
			return wallMark;
		}

		internal void AddAttachment(WallMark attachment)
		{
			if (WallMarks.Contains(attachment))
				throw new DrawingEngineeException("墙壁已经被加入数据.");
			WallMarks.Add(attachment);
		}

		internal void DeleteAttachment(WallMark attachment)
		{
			if (!WallMarks.Contains(attachment))
				throw new DrawingEngineeException("未找到墙壁.");
			WallMarks.Remove(attachment);
		}

		public Beam GetBeam(string guid)
		{
			var beam = Beams.SingleOrDefault(t => t.GUID == guid);
			if (beam != null)
				beam.ResetDataContext(this);
			return beam;
		}

		internal void AddAttachment(Beam attachment)
		{
			if (Beams.Contains(attachment))
				throw new DrawingEngineeException("物体已经被加入数据.");
			Beams.Add(attachment);
		}

		internal void DeleteAttachment(Beam attachment)
		{
			if (!Beams.Contains(attachment))
			{
				return;
			}
			Beams.Remove(attachment);
		}

		/// <summary>
		/// Makes a deep copy by calling Clone on the house and on every item, in the same list
		/// order. House must be set, because its Clone is called without a null check.
		/// </summary>
		public DataContext Clone()
		{
			DataContext clone = new DataContext();
			clone.House = House.Clone();
			// Each copied object is rebound to the new context, so any lookups it makes resolve
			// inside the copy and never inside the source.
			clone.House.ResetDataContext(clone);
			Rooms.ForEach(_room => { 
				var _newRoom = _room.Clone ();
				_newRoom.ResetDataContext (clone);
				clone.Rooms.Add (_newRoom); });
			Walls.ForEach(_wall => { 
				var _newWall = _wall.Clone();
				_newWall.ResetDataContext(clone);
				clone.Walls.Add(_newWall);
			});
			Points.ForEach(_point => { 
				var _newPoint = _point.Clone();
				_newPoint.ResetDataContext(clone);
				clone.Points.Add(_newPoint);
			});
			Comments.ForEach(_comment => {
				var _newAttachment = _comment.Clone();
				_newAttachment.ResetDataContext(clone);
				clone.Comments.Add(_newAttachment);
			});
			DoubleFaceAttachments.ForEach(_doubleFaceAttachment => { 
				var _newAttachment = _doubleFaceAttachment.Clone();
				_newAttachment.ResetDataContext(clone);
				clone.DoubleFaceAttachments.Add(_newAttachment);
			});
			RoomFloorMarks.ForEach(_roomFoolMark => { 
				var _cloneRoomFooMark = _roomFoolMark.Clone();
				_cloneRoomFooMark.ResetDataContext(clone);
				clone.RoomFloorMarks.Add(_cloneRoomFooMark);
			});
			WallMarks.ForEach(_wallMark => { 
				var _cloneWallMark = _wallMark.Clone();
				_cloneWallMark.ResetDataContext(clone);
				clone.WallMarks.Add(_cloneWallMark);
			});
			Beams.ForEach(_beam => { 
				var _cloneAttachment = _beam.Clone();
				_cloneAttachment.ResetDataContext(clone);
				clone.Beams.Add(_cloneAttachment);
			});
			return clone;
		}

		/// <summary>
		/// Writes one DataContext element under parentElement. It contains the house's output,
		/// followed by containers named Rooms, Walls, Points, Comments, DoubleFaceAttachments,
		/// RoomFloorMarks, WallMarks and Beams, each holding one Item per entry in list order.
		/// </summary>
		internal void WriteToXML(XmlDocument document, XmlElement parentElement)
		{
			XmlElement selfElement = document.CreateElement(_XMLElementName);
			parentElement.AppendChild(selfElement);

			House.WriteToXML(document, selfElement);

			// The container is appended even when the list is empty or null, and SetValues relies
			// on every container being present.
			var roomElements = document.CreateElement("Rooms");
			selfElement.AppendChild(roomElements);
			if (Rooms != null)
			{
				Rooms.ForEach(_room =>
				{
					var element = document.CreateElement(_XMLItemName);
					roomElements.AppendChild(element);
					_room.WriteToXML(document, element);
				});
			}

			var wallElements = document.CreateElement("Walls");
			selfElement.AppendChild(wallElements);
			if (Walls != null)
			{
				Walls.ForEach(_wall =>
				{
					var element = document.CreateElement(_XMLItemName);
					wallElements.AppendChild(element);
					_wall.WriteToXML(document, element);
				});
			}

			var pointElements = document.CreateElement("Points");
			selfElement.AppendChild(pointElements);
			if (Points != null)
			{
				Points.ForEach(_point =>
				{
					var element = document.CreateElement(_XMLItemName);
					pointElements.AppendChild(element);
					_point.WriteToXML(document, element);
				});
			}

			var commentElements = document.CreateElement("Comments");
			selfElement.AppendChild(commentElements);
			if (Comments != null)
			{
				Comments.ForEach(_comment =>
				{
					var element = document.CreateElement(_XMLItemName);
					commentElements.AppendChild(element);
					_comment.WriteToXML(document, element);
				});
			}

			var doubleFaceAttachmentElements = document.CreateElement("DoubleFaceAttachments");
			selfElement.AppendChild(doubleFaceAttachmentElements);
			if (DoubleFaceAttachments != null)
			{
				DoubleFaceAttachments.ForEach(_doubleAttachment =>
				{
					var element = document.CreateElement(_XMLItemName);
					doubleFaceAttachmentElements.AppendChild(element);
					_doubleAttachment.WriteToXML(document, element);
				});
			}

			var roomFloorMarkElements = document.CreateElement("RoomFloorMarks");
			selfElement.AppendChild(roomFloorMarkElements);
			if (RoomFloorMarks != null)
			{
				RoomFloorMarks.ForEach(_roomFloorMark =>
				{
					var element = document.CreateElement(_XMLItemName);
					roomFloorMarkElements.AppendChild(element);
					_roomFloorMark.WriteToXML(document, element);
				});
			}

			var wallMarkerElements = document.CreateElement("WallMarks");
			selfElement.AppendChild(wallMarkerElements);
			if (WallMarks != null)
			{
				WallMarks.ForEach(_wallMark =>
				{
					var element = document.CreateElement(_XMLItemName);
					wallMarkerElements.AppendChild(element);
					_wallMark.WriteToXML(document, element);
				});
			}

			var beamsElements = document.CreateElement("Beams");
			selfElement.AppendChild(beamsElements);
			if (Beams != null)
			{
				Beams.ForEach(_beam =>
				{
					var element = document.CreateElement(_XMLItemName);
					beamsElements.AppendChild(element);
					_beam.WriteToXML(document, element);
				});
			}
		}

		/// <summary>
		/// Reads back what WriteToXML produced. If the DataContext child is absent, the method
		/// returns and the current contents stay unchanged.
		/// </summary>
		internal void SetValues(XElement parentElement)
		{
			var selfElement = parentElement.Element(_XMLElementName);
			if (selfElement == null)
				return;
			// The house and each list are replaced wholesale, not merged, and every loaded object
			// is bound to this context through its SetValues call.
			House = new GaiaHouse();
			House.SetValues(selfElement, this);

			Rooms = new List<GaiaRoom>();
			// Element returns null when the container is missing, and the following Elements call
			// then fails, so each of the eight containers must be present.
			var element = selfElement.Element("Rooms");
			// Items are added in document order, so list positions and the point order match what
			// was written.
			element.Elements(_XMLItemName).ToList().ForEach(_el =>
			{
				var item = new GaiaRoom();
				item.SetValuesFromSelfElement(_el, this);
				Rooms.Add(item);
			});

			Walls = new List<GaiaWall>();
			element = selfElement.Element("Walls");
			element.Elements(_XMLItemName).ToList().ForEach(_el =>
			{
				var item = new GaiaWall();
				item.SetValuesFromSelfElement(_el, this);
				Walls.Add(item);
			});

			Points = new List<GaiaPoint>();
			element = selfElement.Element("Points");
			element.Elements(_XMLItemName).ToList().ForEach(_el =>
			{
				var item = new GaiaPoint();
				item.SetValuesFromSelfElement(_el, this);
				Points.Add(item);
			});

			Comments = new List<Comment>();
			element = selfElement.Element("Comments");
			element.Elements(_XMLItemName).ToList().ForEach(_el =>
			{
				var item = new Comment();
				item.SetValuesFromSelfElement(_el, this);
				Comments.Add(item);
			});

			DoubleFaceAttachments = new List<DoubleFaceAttachment>();
			element = selfElement.Element("DoubleFaceAttachments");
			element.Elements(_XMLItemName).ToList().ForEach(_el =>
			{
				var item = new DoubleFaceAttachment();
				item.SetValuesFromSelfElement(_el, this);
				DoubleFaceAttachments.Add(item);
			});

			RoomFloorMarks = new List<RoomFloorMark>();
			element = selfElement.Element("RoomFloorMarks");
			element.Elements(_XMLItemName).ToList().ForEach(_el =>
			{
				var item = new RoomFloorMark();
				item.SetValuesFromSelfElement(_el, this);
				RoomFloorMarks.Add(item);
			});

			WallMarks = new List<WallMark>();
			element = selfElement.Element("WallMarks");
			element.Elements(_XMLItemName).ToList().ForEach(_el =>
			{
				var item = new WallMark();
				item.SetValuesFromSelfElement(_el, this);
				WallMarks.Add(item);
			});

			// Beams is read last, matching the position its container has in WriteToXML.
			Beams = new List<Beam>();
			element = selfElement.Element("Beams");
			element.Elements(_XMLItemName).ToList().ForEach(_el =>
			{
				var item = new Beam();
				item.SetValuesFromSelfElement(_el, this);
				Beams.Add(item);
			});
		}
	}
}
