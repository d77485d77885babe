namespace ECVMAXWS_INTEGRACAO.Properties {
    
    
    /// <summary>
    ///   RECURSOS DO ECVMAXWS_INTEGRACAO. A IMAGEM "MOTOR NAO APLICAVEL" (ENVIADA AO DENATRAN NO LUGAR
    ///   DA FOTO DO MOTOR DOS VEICULOS SEM MOTOR) E DESENHADA AQUI: FUNDO BRANCO CORTADO POR UM X.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        internal static global::System.Drawing.Bitmap motorNaoAplicavel {
            get {
                global::System.Drawing.Bitmap imagem = new global::System.Drawing.Bitmap(640, 480);
                using (global::System.Drawing.Graphics g = global::System.Drawing.Graphics.FromImage(imagem))
                using (global::System.Drawing.Pen caneta = new global::System.Drawing.Pen(global::System.Drawing.Color.Black, 8))
                {
                    g.Clear(global::System.Drawing.Color.White);
                    g.DrawLine(caneta, 0, 0, 640, 480);
                    g.DrawLine(caneta, 0, 480, 640, 0);
                }
                return imagem;
            }
        }
    }
}
