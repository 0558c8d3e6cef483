/*
 * Builds a random string by drawing characters, with repetition, from the custom text followed by
 * each chosen character class, using one Random shared by all callers.
 */
using System;

namespace RenbeVio
{
    public class RandomHelper
    {
        /// <summary>
        /// One shared instance, because Random objects made in quick succession can get the same
        /// seed; the lock below is needed because Random is not thread-safe.
        /// </summary>
        private static Random random = new Random();

        //生成随机字符串：长度，是否要数字，小写字母，大写字母，特殊字符，自定义字符
        public static string GetRandomString(int length, bool useNum, bool useLow, bool useUpp, bool useSpe, string custom)
        {
            // Duplicates weigh the draw: custom "a" with useLow makes 'a' 2 of 27 characters. A
            // length of 0 returns "" without drawing.
            string str = custom;
            if (useNum) { str += "0123456789"; }
            if (useLow) { str += "abcdefghijklmnopqrstuvwxyz"; }
            if (useUpp) { str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ"; }
            if (useSpe) { str += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~"; }
            char[] s = new char[length];
            lock (random)
            {
                for (int i = 0; i < length; i++)
                {
                    s[i] = str[random.Next(str.Length)];
                }
            }
            return new string(s);
        }
    }
}
