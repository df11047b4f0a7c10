// Stand-in for the asset-store vehicle physics package EVP: only the fields the level sets; no
// vehicle physics.
using UnityEngine;

namespace EVP
{
    public class VehicleStandardInput : MonoBehaviour { public int steeringMode; }

    public class RigidbodyPause : MonoBehaviour { public bool pause; }
}
