/*
 * A plain sign that uses the generic base unchanged and loads its prefab from a fixed Resources
 * path.
 */
using UnityEngine;

public class SignInfoNormal : ModelSignInfo<SignInfoNormal>
{
    protected override string GetSignPath()
    {
        return "ModelViewGenerator/Prefab/SignNomalPrefab";
    }
}
