// THIS CODE IS MACHINE GENERATED.

namespace UnityAnalytics
{
    // Keep in sync with ../native/UnityAnalytics.h
    internal enum ID
    {
        /// <summary>
        /// Order must match the native header; append new IDs just before LENGHT.
        /// </summary>
        First_Start_Drawing_Object,
        First_Finish_Drawing_Object,
        Start_Drawing_Object,
        Finish_Drawing_Object,
        Select_Map,
        Select_Level_Map,
        First_Click_Draw_Object,
        Click_Draw_Object,
        First_Click_NPC,
        Click_NPC,
        Limit_100_Calls_Reached,
        Access_Parental_Area,

        /// <summary>
        /// As the last member LENGHT equals the number of IDs, here 12; keep it last.
        /// </summary>
        LENGHT
    }
}
