// Stand-in for the Photon PUN client API (not the real plug-in): PhotonHandler's saved best region and the region codes.
public enum CloudRegionCode { eu, us, usw, asia, jp, au, sa, cae, kr, ru, rue, none }

public static class PhotonHandler
{
    public static CloudRegionCode BestRegionCodeInPreferences = CloudRegionCode.eu;
}
