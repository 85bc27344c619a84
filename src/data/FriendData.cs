using System;
using System.Collections;
using System.Collections.Generic;

namespace data
{
    // A neighbour: JSON {"Id":"2","FirstName":"Anna","Level":5}. Cages stays null until a room list is loaded.
    public class FriendData
    {
        public string Id;
        public string FirstName;
        public int Level;
        public IList<CageData> Cages;

        public FriendData() { }

        public FriendData(IDictionary json)
        {
            Id = json["Id"].ToString();
            FirstName = json["FirstName"].ToString();
            Level = Convert.ToInt32(json["Level"]);
        }
    }
}
