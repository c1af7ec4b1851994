/*
 * Callback that receives a finished result; R is limited to Result, so getStatus is always
 * available.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}
