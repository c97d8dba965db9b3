/*
 * Plain data carriers for messages: ChangeType pairs a method name with a parameter object for
 * JSON messages built with LitJson, and AddScreenshotRelationship holds screenshot and
 * cloud-render fields.
 */
using System;
using LitJson;
using UnityEngine;
public class ChangeType
{
    /// <summary>
    /// MemberwiseClone makes a shallow copy, so the clone shares the same paramsAry instance as the
    /// original.
    /// </summary>
    public ChangeType Clone()
    {
        return (ChangeType) MemberwiseClone();
    }

    public Params paramsAry = new Params(); //成员变量
    public string methodType { get; set; }
}

public class AddScreenshotRelationship
{
    public string gUID { get; set; }

    public string downLoadUrl { get; set; }

    public int Type { get; set; }

    public int CloudRenderID { get; set; }

    public int CloudRenderProgress { get; set; }

    public int CloudRenderImageSize { get; set; }
}
