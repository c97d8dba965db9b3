/*
 * Maps one original GUID to its gaiaNewGUID counterpart, as two plain strings.
 */
using UnityEngine;

public class TransformationHouseLayoutData
{
    public TransformationHouseLayoutData()
    {

    }
	public string originalGUID { get; set; }

	public string gaiaNewGUID { get; set; }

}
