namespace System.Mathematics
{
    /// <summary>
    /// FFT result storage class
    /// contains the length, imaginary and real outputs and amplitude output.
    /// </summary>
    public class FFTResult
    {
        /// <summary>
        /// Nothing here ties the array sizes to Length; callers keep them consistent.
        /// </summary>
        public long Length { get; set; }
        public double[] RealOut { get; set; }
        public double[] ImaginaryOut { get; set; }
        public double[] AmplitudeOut { get; set; }
    }
}
