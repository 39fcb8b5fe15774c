/*
 * Tests whether today's date lies between StartDate and EndDate inclusive, then applies Invert.
 */
using System;
using UnityEngine;

//Works from midnight of the start day to 11.59 of the end day
public class CheckDateRange : CheckExpression
{
    public DateTime StartDate;
    public DateTime EndDate;

    public override bool Evaluate(UnlockManager manager)
    {
        // Requires the end day to fall strictly after the start day. A range whose start and end
        // are on the same day returns false, and Invert is not applied there.
        if (EndDate.Date > StartDate.Date)
        {
            var today = DateTime.Now.Date;
            var ret = today >= StartDate && today <= EndDate;
            return InvertValue(ret);
        }
        return false;
    }

    public override void Deserialize(IDataReader reader)
    {
        reader.ReadProperty("StartDate", ref StartDate);
        reader.ReadProperty("EndDate", ref EndDate);
        base.Deserialize(reader);
    }

    public override void Serialize(IDataWriter writer)
    {
        writer.WriteProperty("StartDate", StartDate);
        writer.WriteProperty("EndDate", EndDate);
        base.Serialize(writer);
    }
}
