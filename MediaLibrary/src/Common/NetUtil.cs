/*
 * Network helpers: finding a run of consecutive ports with no active listener, and joining a base
 * URI with a relative one. GetFreePortRange builds the candidates from the bounded range, minus
 * listening ports and excluded ports. It then hands that ascending array to GetRange, which
 * returns the first run of the requested length. CombineUri joins by string concatenation, while
 * __CombineUri resolves through System.Uri.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace MediaLibrary.Common
{
    public class NetUtil
    {
        /// <summary>
        /// Return range of free ports by protocol type and number of ports
        /// </summary>
        /// <param name="protocolType"></param>
        /// <param name="portsCount"></param>
        /// <param name="leftBound"></param>
        /// <param name="rightBound"></param>
        /// <param name="exceptPorts"></param>
        /// <returns></returns>
        public static int[] GetFreePortRange(ProtocolType protocolType, int portsCount, int leftBound = 49152, int rightBound = 65535, IEnumerable<int> exceptPorts = null)
        {
            IEnumerable<int> allRange;        // полный диапазон для проверки
            // Both bounds are inclusive, so the default 49152..65535 holds 16384 candidates.
            allRange = Enumerable.Range(leftBound, rightBound - leftBound + 1);

            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IEnumerable<IPEndPoint> lstListenerEndPoints = null;
            
            if (protocolType == ProtocolType.Udp)
            {
                // Only active listeners inside the bounds are counted as taken, matching the
                // candidate range.
                lstListenerEndPoints = from listener in ipGlobalProperties.GetActiveUdpListeners()
                                       where ((listener.Port >= leftBound) && (listener.Port <= rightBound))
                                       select listener;
            }
            else if (protocolType == ProtocolType.Tcp)
            {
                lstListenerEndPoints = from listener in ipGlobalProperties.GetActiveTcpListeners()
                                       where ((listener.Port >= leftBound) && (listener.Port <= rightBound))
                                       select listener;
            }

            // Any protocol other than Udp or Tcp leaves this null, so the method returns null for
            // it.
            if (lstListenerEndPoints == null)
                return null;

            // убираем уже занятые айпишники и исключения
            IEnumerable<int> subRange;
            // Except keeps the ascending order of allRange and drops duplicates; GetRange relies
            // on both when it looks for consecutive values.
            subRange = allRange.Except(lstListenerEndPoints.Select(listener => listener.Port));
            if (exceptPorts != null)
                subRange = subRange.Except(exceptPorts);
            if (subRange == null)
                return null;

            // Too few free ports in total means no run can exist, and this test also keeps
            // GetRange from throwing on len < num. A portsCount below 1 still passes here and
            // makes GetRange throw.
            if (subRange.Count() < portsCount)
                return null;
            return GetRange(subRange.ToArray(), portsCount);
        }

        /// <summary>
        /// Scans an ascending array for the first num consecutive values and returns them, or null
        /// if there is no such run. begin marks the start of the current run and resets at each
        /// gap. For 5, 6, 8, 9, 10 with num 3, the gap at 8 moves begin to 8; at 10 the distance 10
        /// - 8 equals 2, so 8, 9, 10 is returned.
        /// </summary>
        static int[] GetRange(int[] range, int num)
        {
            // Защитники от дураков
            if (range == null)
                throw new ArgumentNullException("range");
            if (num < 1)
                throw new InvalidOperationException("num < 1");
            int len = range.Length;
            if (len < num)
                throw new InvalidOperationException("len < num");

            int begin = range[0];
            // With num 1 the first element alone is a run, so the loop is skipped.
            if (num > 1)
            {
                for (int i = 1; i < len; i++)
                {
                    // Если текущий элемент идёт сразу за предыдущим
                    if (range[i] - range[i - 1] == 1)
                    {
                        //    Проверяем, хватит ли количества элементов до конца
                        //    для заполнения диапазона, если нет - пробуем следующего кандидата
                        if (range[i] - begin == num - 1)
                            return Enumerable.Range(begin, num).ToArray();
                    }
                    else
                        // Если не идёт - начинаем диапазон с него
                        begin = range[i];
                }
            }
            else
                return new int[1] { begin };
            return null;
        }

        /// <summary>
        /// http://stackoverflow.com/questions/4371274/can-uri-combine-both-relative-and-absolute-uri
        /// http://www.codeproject.com/Articles/18523/Constructing-URLs-from-relative-paths-in-C?msg=5023695
        /// </summary>
        /// <param name="AbsoluteUri"></param>
        /// <param name="AbsoluteOrRelativeUri"></param>
        /// <returns></returns>
        public static string CombineUri(string AbsoluteUri, string AbsoluteOrRelativeUri)
        {
            string sNewUri = string.Empty;
            char sepChar = '/';

            if (Uri.IsWellFormedUriString(AbsoluteUri, UriKind.Absolute) && Uri.IsWellFormedUriString(AbsoluteOrRelativeUri, UriKind.Relative))
            {
                // TrimEnd and TrimStart remove every repeated slash, so exactly one separator
                // joins the parts. A base ending in "/live/" joined with "/a" ends in "/live/a",
                // and no segment of the base is dropped.
                if (AbsoluteUri.EndsWith(sepChar.ToString()))
                    AbsoluteUri = AbsoluteUri.TrimEnd(sepChar);

                if (AbsoluteOrRelativeUri.StartsWith(sepChar.ToString()))
                    AbsoluteOrRelativeUri = AbsoluteOrRelativeUri.TrimStart(sepChar);

                sNewUri = string.Format("{0}{1}{2}", AbsoluteUri, sepChar, AbsoluteOrRelativeUri);
            }
            else if (Uri.IsWellFormedUriString(AbsoluteOrRelativeUri, UriKind.Absolute))
                sNewUri = AbsoluteOrRelativeUri;

            // Empty when the pair is not a well-formed absolute base plus a relative part, and the
            // second argument is not absolute itself.
            return sNewUri;
        }

        public static string __CombineUri(string uri1, string uri2)
        {
            string sNewUri = string.Empty;

            if (Uri.IsWellFormedUriString(uri1, UriKind.Absolute) && Uri.IsWellFormedUriString(uri2, UriKind.Relative))
            {
                Uri _uri1 = new Uri(uri1, UriKind.RelativeOrAbsolute);
                Uri _uri2 = new Uri(uri2, UriKind.Relative);
                // URI resolution replaces the last segment of a base with no trailing slash: a
                // base ending in "/live" with "a" ends in "/a", whereas CombineUri gives
                // "/live/a".
                sNewUri = new Uri(_uri1, _uri2).ToString();
            }
            else if (Uri.IsWellFormedUriString(uri2, UriKind.Absolute))
                sNewUri = new Uri(uri2).ToString();

            return sNewUri;
        }
    }
}
