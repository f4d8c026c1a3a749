/*
 * Keeps a status, a serial and either a text builder or a series string, and renders them as a
 * diagnostic string. The parameterless constructor makes an empty builder with serial -1. The
 * string constructor keeps the series with serial 0 and no builder. ToString chooses its layout
 * from isFull().
 */
using System;
using System.Text;

sealed partial class StatusReport
{
    StringBuilder sb_=null;
    int shekelStatus_;
    string shekelSerie_;
    int serial_;

    public StatusReport()
    {
        shekelSerie_ = null;
        serial_ = -1;
        sb_ = new StringBuilder();
        shekelStatus_ = 0;
    }

    /// <summary>
    /// A null series throws a plain Exception before any field is assigned.
    /// </summary>
    public StatusReport(String shekelSerie)
    {
        if( shekelSerie == null){
            throw new Exception("StringChecksum: Invalid shekelSerie param");
        }
        shekelSerie_ = shekelSerie;
        serial_ = 0;
        sb_ = null;
        shekelStatus_ = 0;
    }

    public override string ToString()
    {
        StringBuilder result = new StringBuilder();
        if( isFull() ){
            result.Append("StringChecksum::complete{shekelStatus_=").Append(shekelStatus_);
            result.Append(",sb_=").Append(sb_.ToString()).Append("}");
        }else{
            result.Append("StringChecksum::uncomplete{shekelSerie_=").Append(shekelStatus_)
                .Append(",serial_=").Append(serial_).Append(",sb_=").Append(shekelSerie_)
            .Append("}");
        }
        return result.ToString();
    }
}
