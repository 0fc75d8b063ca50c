/*
 * Decides whether analytics should start by checking the running Android app against a fixed
 * identity. ComPare reads the package name, the MD5 of the first signing certificate and the
 * manifest's requested permissions through Unity's Java bridge. It returns true only when the name
 * and hash match the built-in values and READ_PHONE_STATE is not requested. Each helper fetches
 * the current activity from UnityPlayer on its own, and they share no state, so they only work on
 * an Android device with a running Unity activity.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class EndGame
{
    /// <summary>
    /// Returns true when permissionStr, compared case-insensitively, is in the package's
    /// requestedPermissions array, meaning it is declared in the manifest, whether or not it was
    /// granted. A null or empty array gives false, and every entry visited is logged before it is
    /// compared.
    /// </summary>
    private static bool hasPermission(string permissionStr)
    {
        AndroidJavaClass jcurrentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jcurrentActivity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass jclassPackageManager = new AndroidJavaClass("android.content.pm.PackageManager");
        string packageName = activity.Call<string>("getPackageName");
        // Holds the PackageManager GET_PERMISSIONS flag, which makes getPackageInfo fill
        // requestedPermissions.
        int GET_PRIVILEGES = jclassPackageManager.GetStatic<int>("GET_PERMISSIONS");

        AndroidJavaObject objGetSignatures = activity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageInfo = objGetSignatures.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_PRIVILEGES);

        string[] objArr = packageInfo.Get<string[]>("requestedPermissions");

        if (objArr != null && objArr.Length > 0)
        {
            for (int i = 0; i < objArr.Length; i++)
            {
                Debug.LogError("has permission " + objArr[i]);
                if (permissionStr.ToLower().Equals(objArr[i].ToLower()))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private static string GetAndroidPackageName()
    {
        AndroidJavaClass jcurrentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jcurrentActivity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass jclassPackageManager = new AndroidJavaClass("android.content.pm.PackageManager");
        string packageName = activity.Call<string>("getPackageName");

        return packageName;
    }

    /// <summary>
    /// Hashes data with MD5 and returns it as lowercase hex, two digits per byte. PadLeft(2) keeps
    /// bytes below 0x10 from losing their leading zero, so 0x0A becomes 0a and the 16-byte hash
    /// gives 32 characters.
    /// </summary>
    private static string Md5Func(byte[] data) {
        //声明一个MD5加密服务对象  
        MD5 md5 = new MD5CryptoServiceProvider();
        //针对签名信息生成MD5加密字符串  
        byte[] result = md5.ComputeHash(data, 0, data.Length);
        md5.Clear();
        //存储加密字符串  
        string str = String.Empty;
        for (int i = 0; i < result.Length; i++)
        {
            str = str + Convert.ToString(result[i], 16).PadLeft(2, '0');
        }
        str = str.PadLeft(32, '0');
        return str;
    }

    /// <summary>
    /// Returns the MD5 hex of the first signature the package manager reports for this package, or
    /// null when the signatures array is null or empty. Only the first entry is hashed.
    /// </summary>
    private static string GetSignatureMD5Hash() {
        AndroidJavaClass jcurrentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = jcurrentActivity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass jclassPackageManager = new AndroidJavaClass("android.content.pm.PackageManager");
        string packageName = activity.Call<string>("getPackageName");
        int GET_SIGNATURES = jclassPackageManager.GetStatic<int>("GET_SIGNATURES");

        AndroidJavaObject objGetSignatures = activity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packageInfo = objGetSignatures.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);
        AndroidJavaObject[] objArr = packageInfo.Get<AndroidJavaObject[]>("signatures");
        if (objArr != null && objArr.Length > 0)
        {
            byte[] sign = objArr[0].Call<byte[]>("toByteArray"); 
            return Md5Func(sign);
        }
        return null;
    }

    //包名和MD5比较方法  
    public static bool ComPare()
    {
        // Expected package name, built in pieces and compared case-insensitively below.
        StringBuilder sb1 = new StringBuilder();
        sb1.Append("com").Append(".cyvabex").Append(".newvehicle");

        // Expected signature hash as 32 hex characters; it is lowercased before being compared
        // with Md5Func's output.
        StringBuilder sb2 = new StringBuilder();
        sb2.Append("EF").Append("DF").Append("18").Append("DE").Append("19").Append("37").Append("7E").Append("C8").Append("17").Append("26").Append("5C").Append("9D").Append("4E").Append("D5").Append("FD").Append("D0");
        string pkgname = GetAndroidPackageName();
        string md5 = GetSignatureMD5Hash();
        bool hasPhonePermission = hasPermission("android.permission.READ_PHONE_STATE");
        // A null hash or package name is replaced by the empty string, so the comparison fails
        // instead of throwing. permission1 is true on a hash match, while permission2 is true on a
        // name mismatch.
        bool permission1 = sb2.ToString().ToLower().Equals((md5 != null ? md5.ToLower() : string.Empty));
        bool permission2 = !sb1.ToString().ToLower().Equals((pkgname != null ? pkgname.ToLower() : string.Empty));
        // Any one of a hash mismatch, a name mismatch or READ_PHONE_STATE being requested makes
        // the result false.
        if (!permission1 || permission2 || hasPhonePermission)
        {
            Debug.LogError("不初始化GA,GA不记录数据");
            return false;
        }
        return true;
    }

}
