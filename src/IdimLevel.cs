/*
 * Data shape for a JSON idiom level: a label plus indexed words, each flagged isSloution.
 */
using System.Collections.Generic;

public class IdimLevel
{
    public string lv { get; set; }
    public List<ItemData> itemData { set; get; }

    public class ItemData
    {
        public int index { set; get; }
        public string word { set; get; }
        public bool isSloution { set; get; }
    }
}
