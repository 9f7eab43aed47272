/*
 * Builds a list of items from a data table. OnSetup loads Data from the "url", "file" or
 * "resource" attribute and finds the child TemplateItem that serves as the prototype. Each time
 * the object is enabled, earlier copies are destroyed and one clone of the prototype is made for
 * each row of the first table, which that row then fills through row.Set. The prototype itself
 * stays hidden, so only the clones show.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TemplateTop : TemplateMenu
{
    string mUrl;
    string mResource;
    Data mData;
    TemplateItem mPrototypeItem;
    List<GameObject> mItems = new List<GameObject>();

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        // When several source attributes are given, each later one replaces mData, so resource
        // wins over file and file wins over url.
        var paramUrl = Tag.FindAttribute("url");
        if (paramUrl != null)
        {
            mData = Data.GetFromUrl(paramUrl.Value);
        }

        var paramFile = Tag.FindAttribute("file");
        if (paramFile != null)
        {
            mData = Data.GetFromFile(paramFile.Value);
        }

        var paramResource = Tag.FindAttribute("resource");
        if (paramResource != null)
        {
            mData = Data.GetFromResource(paramResource.Value);
        }

        if (mData == null)
        {
            Debug.LogError("TemplateTop - one of the following parameters reqired: url, file, resource!");
        }

        mPrototypeItem = FindTemplate<TemplateItem>();
        if (mPrototypeItem == null)
        {
            Debug.LogError("TemplateTop - 'Item' is not defined. Please, create it as a child template of 'Top'!");
        }
    }

    void OnEnable()
    {
        ClearGeneratedItems();

        foreach (var row in mData.Tables.First().Rows)
        {
            var item = GenerateItem();
            row.Set(item.gameObject);
        }
    }

    // Private

    GameObject GenerateItem()
    {
        if (!mPrototypeItem)
        {
            Debug.LogError("TemplateTop - not possible to generate top, because 'Item' is not defined. Please, create it as a child template of 'Top'.");
            return null;
        }

        var item = GameObject.Instantiate(mPrototypeItem.gameObject) as GameObject;
        // The clone sits beside the prototype under the same parent and keeps its scale.
        item.transform.parent = mPrototypeItem.transform.parent;
        item.transform.localScale = mPrototypeItem.transform.localScale;
        // Appends the count of items made so far, so the first clone's name ends in 0, the next in
        // 1, and so on.
        item.name += mItems.Count();
        // Activated on purpose, because ClearGeneratedItems has disabled the prototype and a clone
        // of an inactive object starts inactive.
        item.SetActive(true);

        mItems.Add(item);

        return item;
    }


    void ClearGeneratedItems()
    {
        // Hide PrototypeItem
        mPrototypeItem.gameObject.SetActive(false);

        foreach (var item in mItems)
        {
            // Destroy takes effect only at the end of the frame, but the list is emptied at once,
            // so new items are numbered from 0 again.
            Destroy(item);
        }
        mItems.Clear();
    }
}
