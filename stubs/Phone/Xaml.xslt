<?xml version="1.0"?>
<!-- Stand-in for the phone SDK's XAML build step: writes the x:Class partial class of one XAML file. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
  <xsl:output method="text" />
  <xsl:param name="ns" />
  <xsl:param name="file" />
  <xsl:template match="/*">namespace <xsl:value-of select="$ns" />
{
    public partial class <xsl:value-of select="substring-after(@x:Class, concat($ns, '.'))" />
    {
<xsl:for-each select="//*[@x:Name]">        internal <xsl:apply-templates select="." /><xsl:value-of select="concat(' ', @x:Name)" />;
</xsl:for-each>
        public void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new System.Uri("/<xsl:value-of select="$ns" />;component/<xsl:value-of select="$file" />", System.UriKind.Relative));
<xsl:for-each select="//*[@x:Name]">            this.<xsl:value-of select="@x:Name" /> = (<xsl:apply-templates select="." />)FindName("<xsl:value-of select="@x:Name" />");
</xsl:for-each>        }
    }
}
</xsl:template>
  <xsl:template match="*">
    <xsl:choose>
      <xsl:when test="starts-with(namespace-uri(), 'clr-namespace:')">
        <xsl:value-of select="substring-before(substring-after(concat(namespace-uri(), ';'), 'clr-namespace:'), ';')" />
      </xsl:when>
      <xsl:otherwise>System.Windows.Controls</xsl:otherwise>
    </xsl:choose>.<xsl:value-of select="local-name()" />
  </xsl:template>
</xsl:stylesheet>
