using System;
using System.Collections;
using System.Collections.Generic;

namespace data
{
    // One news entry from get_news: its texts, header image and the number of paged tutorial cards (texts[i] is card i's text).
    public class NewsData
    {
        public int id;
        public string title;
        public string descrpition;
        public string imgUrl;
        public int tutorialCards;
        public IList<string> texts = new List<string>();

        public NewsData(IDictionary json)
        {
            id = Convert.ToInt32(json["id"]);
            title = json["title"].ToString();
            descrpition = json["descrpition"].ToString();
            imgUrl = json["imgUrl"].ToString();
            if (json.Contains("texts"))
                foreach (object text in (IList)json["texts"])
                    texts.Add(text.ToString());
            tutorialCards = texts.Count;
        }
    }
}
