/*
 * Holds the result of a drawing session: a DataContext with the house and its rooms, plus room
 * selections kept as GUID lists (current room, affected rooms, active rooms). Room objects are not
 * stored directly; CurrentRoom and ActiveRooms resolve their GUIDs through DataContext.GetRoom on
 * first read and cache the result. SetCurrentRoom and AddAffactedRoom keep the affected list in
 * step with the current room. WriteToXML and SetValues write and read the same element layout, and
 * SetValues and ClearRecourses reset the cached room objects so later reads use the new context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace BrareNia
{
    /// <summary>
    /// The data contract namespace has to stay the same for data serialized earlier to deserialize.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class DrawingResult
    {
        private const string _XMLElementName = "DrawingResult";

        [DataMember]
        public DataContext DataContext { get; set; }


        /// <summary>
        /// Passes through to the DataContext, so it reflects whatever context is assigned at the
        /// moment.
        /// </summary>
        public GaiaHouse House
        {
            get { return DataContext.House; }

        }

        public List<GaiaRoom> Rooms
        {
            get { return DataContext.GetRooms(); }
        }

        #region involved  
        /// <summary>
        /// store affact rooms's Guid
        /// </summary>
        [DataMember]
        public List<string> AffactRoomGUIDs { get; set; }


        /// <summary>
        ///store affeact room guid
        /// </summary>
        [DataMember]
        private List<string> ActiveRoomsGuIDs { get; set; }

        /// <summary>
        /// Cache built from ActiveRoomsGuIDs on first read; it is not rebuilt when that list
        /// changes until SetValues or ClearRecourses sets it back to null.
        /// </summary>
        private List<GaiaRoom> _ActiveRooms;
        /// <summary>
        /// ActiveRooms diff affectrooms, if the room has focus can be active
        /// </summary>
        public List<GaiaRoom> ActiveRooms
        {
            get
            {
                // Each GUID is looked up once, in list order, the first time the property is read
                // after a reset.
                if (_ActiveRooms == null)
                {
                    _ActiveRooms = new List<GaiaRoom>();
                    if (ActiveRoomsGuIDs != null)
                    {
                        ActiveRoomsGuIDs.ForEach(guid =>
                        {
                            _ActiveRooms.Add(DataContext.GetRoom(guid));
                        });
                    }
                }
                return
                     _ActiveRooms;
            }
            private set
            {
                if (value == null || value.Count == 0)
                    ActiveRoomsGuIDs.Clear();
                ActiveRoomsGuIDs = value.Select(t => t.GUID).ToList();
            }
        }
        #endregion
        /// <summary>
        /// Cache for CurrentRoom. Writing this field directly does not update CurrentRoomGuID,
        /// unlike the private setter.
        /// </summary>
        public GaiaRoom _CurrentRoom;


        /// <summary>
        /// current room Guid
        /// </summary>
        [DataMember]
        public string CurrentRoomGuID { get; set; }
        /// <summary>
        /// current room which is focus
        /// </summary>
        public GaiaRoom CurrentRoom
        {
            get
            {
                // Resolved lazily, so after Clone or SetValues only the GUID needs to be present.
                if (_CurrentRoom == null && !string.IsNullOrEmpty(CurrentRoomGuID))
                    _CurrentRoom = DataContext.GetRoom(CurrentRoomGuID);
                return _CurrentRoom;
            }
            private set
            {

                // The cached object and the GUID are set together so the two never point at
                // different rooms.
                _CurrentRoom = value;
                if (_CurrentRoom == null)
                    CurrentRoomGuID = null;
                else
                    CurrentRoomGuID = value.GUID;

            }

        }


        #region Construction
        /// <summary>
        /// Starts with an empty house and empty GUID lists, so the list methods can be called
        /// without null checks.
        /// </summary>
        public DrawingResult()
        {
            DataContext = new DataContext();
            DataContext.SetHouse(new GaiaHouse());
            ActiveRoomsGuIDs = new List<string>();
            AffactRoomGUIDs = new List<string>();
        }

        /// <summary>
        /// Only the copied DataContext and the current room GUID carry over; the affected and
        /// active lists of the clone start empty. CurrentRoom on the clone resolves against the
        /// clone's own context.
        /// </summary>
        public DrawingResult Clone()
        {
            DrawingResult clone = new DrawingResult();
            clone.DataContext = DataContext.Clone();
            clone.CurrentRoomGuID = this.CurrentRoomGuID;
            return clone;

        }
        #endregion

        #region public method
        /// <summary>
        /// The previous current room is dropped from the affected list before the switch. Example:
        /// affected [a, b] with current a, then SetCurrentRoom(c) gives [b, c]. Passing null clears
        /// the current room and adds nothing.
        /// </summary>
        public void SetCurrentRoom(GaiaRoom room)
        {
            if (CurrentRoom != null)
            {
                AffactRoomGUIDs = (from t in AffactRoomGUIDs where t != CurrentRoom.GUID select t).ToList();
            }
            CurrentRoom = room;
            AddAffactedRoom(room);

        }

        public void AddAffactedRoom(GaiaRoom room)
        {
            // Null rooms and GUIDs already in the list are ignored, so each GUID appears at most
            // once.
            if (room != null && !AffactRoomGUIDs.Contains(room.GUID))
            {
                AffactRoomGUIDs.Add(room.GUID);
            }
        }



        public List<GaiaRoom> GetAffactedRooms()
        {
            // roomGuids is the same list as AffactRoomGUIDs, so adding the current room here also
            // adds it to the stored list.
            var roomGuids = AffactRoomGUIDs;
            if (CurrentRoom != null && !roomGuids.Contains(CurrentRoomGuID))
                roomGuids.Add(CurrentRoom.GUID);
            List<GaiaRoom> rooms = new List<GaiaRoom>();
            roomGuids.ForEach(_guid => rooms.Add(DataContext.GetRoom(_guid)));
            return rooms;

        }

        /// <summary>
        /// The cached room objects are reset here as well, so reading the current or active rooms after
        /// clearing does not return old rooms.
        /// </summary>
        internal void ClearRecourses()
        {
            DataContext.ClearRecourses();
            AffactRoomGUIDs.Clear();
            ActiveRoomsGuIDs.Clear();
            CurrentRoomGuID = null;
            _CurrentRoom = null;
            _ActiveRooms = null;
        }

        internal void WriteToXML(XmlDocument document, XmlElement parentElement)
        {


            // Layout read back by SetValues: a DrawingResult element holding the context, an
            // AffactRoomGUIDs list, an ActiveRoomsGuIDs list and the current room GUID.
            XmlElement selfElement = document.CreateElement("DrawingResult");
            parentElement.AppendChild(selfElement);

            DataContext.WriteToXML(document, selfElement);


            XmlElement affactRoomElements = document.CreateElement("AffactRoomGUIDs");
            selfElement.AppendChild(affactRoomElements);
            if (AffactRoomGUIDs != null)
            {
                AffactRoomGUIDs.ForEach(a =>
                {
                    XmlElement elem = document.CreateElement("AffactRoomGUID");
                    elem.InnerText = a;
                    affactRoomElements.AppendChild(elem);
                });
            }
            XmlElement ActiveRoomsElements = document.CreateElement("ActiveRoomsGuIDs");
            selfElement.AppendChild(ActiveRoomsElements);

            if (ActiveRoomsGuIDs != null)
            {
                ActiveRoomsGuIDs.ForEach(a =>
                {
                    XmlElement elem = document.CreateElement("ActiveRoomsGuID");
                    elem.InnerText = a;
                    ActiveRoomsElements.AppendChild(elem);
                });
            }
            XmlStringHelper.SetXmlAttribute(this, nameof(CurrentRoomGuID), selfElement);

        }

        internal void SetValues(XElement parentElement)
        {
            // A parent without a DrawingResult child leaves this object unchanged.
            if (parentElement.Element("DrawingResult") == null)
                return;

            XElement selfElement = parentElement.Element("DrawingResult");

            // A fresh context is filled before the caches are reset, so later room lookups go to
            // the loaded data.
            DataContext = new DataContext();
            DataContext.SetValues(selfElement);
            _CurrentRoom = null;
            _ActiveRooms = null;
            AffactRoomGUIDs = new List<string>();
            // Both list elements must be present; Element returns null for a missing one and the
            // Elements call then throws.
            selfElement.Element("AffactRoomGUIDs").Elements("AffactRoomGUID").ToList().ForEach(a =>
            {
                AffactRoomGUIDs.Add(a.Value);
            });
            ActiveRoomsGuIDs = new List<string>();
            selfElement.Element("ActiveRoomsGuIDs").Elements("ActiveRoomsGuID").ToList().ForEach(a =>
            {
                ActiveRoomsGuIDs.Add(a.Value);
            });
            // Read through XmlStringHelper, paired with the SetXmlAttribute call in WriteToXML.
            XmlStringHelper.SetValueFromXml(this, nameof(CurrentRoomGuID), selfElement);
        }
        #endregion




    }
}
