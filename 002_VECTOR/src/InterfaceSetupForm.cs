/*
 * Declares two queries: GetFsample's int and a list of IP strings.
 */
using System.Collections.Generic;

namespace VECTOR
{
    public interface InterfaceSetupForm
    {
        int GetFsample();
        List<string> GetIPAddressList();
    }
}
