/*
 * Wraps an XmlDocument holding a fonts/font/glyph structure and remembers the file it came from so
 * edits can be written back. When auto-save is on, every load first flushes the current document
 * to that file. The new content then replaces the old, and its root is checked through VerifyRoot.
 * Saving also checks the root and runs Normalize when the modified flag is set. Dispose flushes
 * too, so an auto-saving editor tied to a file writes it when disposed. XmlResolver is null, so
 * external resources are not resolved while loading.
 */
using System;
using System.Xml;

public sealed class XmlDocumentEditor : IDisposable
{
    public XmlDocumentEditor()
    {
        _xmlDocument = new XmlDocument();
        _xmlDocument.XmlResolver = null;
        // Starts from the built-in template with no file path, so Flush and Revert do nothing
        // until a file is loaded or saved.
        LoadFromXml(_normalDocumentValues);
    }

    public XmlDocumentEditor(String xmlFilePath, Boolean createOnMissing)
    {
        _xmlDocument = new XmlDocument();
        _xmlDocument.XmlResolver = null;
        Load(xmlFilePath, createOnMissing);
    }

    /// <summary>
    /// Throws if validation fails, unless def is true.
    /// </summary>
    public Boolean VerifyRoot(Boolean def)
    {
        if (GetRoot().dtp() != true)
        {
            if (def == true)
            {
                return false;
            }
            else throw new Exception("Invalid structure detected.");
        }

        return true;
    }

    public void Normalize()
    {
        GetRoot().dtj();
    }

    private Boolean _changed = false;
    public Boolean IsModified()
    {
        return _changed;
    }

    public void SetModified(Boolean value)
    {
        _changed = value;
    }

    private Boolean _autoRewrite = true;
    public Boolean GetAutoSave()
    {
        return _autoRewrite;
    }

    public void SetAutoSave(Boolean value)
    {
        _autoRewrite = value;
    }

    public void Dispose()
    {
        if (GetAutoSave()) 
            Flush();
    }

    /// <summary>
    /// Load given the file parameters and filename.
    /// </summary>
    public void Load(String path, Boolean createOnMissing)
    {
        // Writes the previous document back before replacing it; on a fresh editor the path is
        // null, so nothing is written.
        if (GetAutoSave()) 
            Flush();

        try
        {
            _xmlDocument.Load(path);
        }
        catch
        {
            // Any load failure ends up here; with createOnMissing only a file that does not exist
            // is replaced with the template.
            if (!createOnMissing || System.IO.File.Exists(path))
                throw new Exception("Specified file does not exist or is otherwise unreadable.");

            _xmlDocument.LoadXml(_normalDocumentValues);
            
            // Writes the template file at once, which also sets _filePath before the root check.
            SaveAs(path);
        }

        VerifyRoot(false); _filePath = path;
    }

    public void LoadFile(String path)
    {
        this.Load(path, false);
    }

    public void LoadFromXml(String xmlSource)
    {
        if (GetAutoSave()) 
            Flush();

        _xmlDocument.LoadXml(xmlSource);
        _filePath = null;
        VerifyRoot(false);
    }

    public void LoadTemplate(String faceName)
    {
        if (GetAutoSave()) 
            Flush();

        // Escaping the face name keeps quotes and angle brackets from breaking the face attribute.
        this.LoadFromXml(String.Format("<fonts><font face=\"{0}\"><glyph unicode=\"A\" horiz-adv-x=\"0\"><desc>Invalid Glyph</desc></glyph></font></fonts>", System.Security.SecurityElement.Escape(faceName)));
    }

    public void SaveAs(String path)
    {
        VerifyRoot(false);

        if (IsModified())
            Normalize();

        _xmlDocument.Save(path);
        _filePath = path;
    }

    public void Save(System.IO.Stream stream)
    {
        VerifyRoot(false);

        if (IsModified()) 
            Normalize();

        _xmlDocument.Save(stream);
    }

    public Boolean Flush()
    {
        // Returns false when there is no file, as after LoadFromXml or the parameterless
        // constructor.
        if (_filePath != null)
        {
            SaveAs(_filePath);
            return true;
        }
        return false;
    }

    public Boolean Revert()
    {
        if (_filePath != null)
        {
            // Auto-save is switched off during the reload; otherwise LoadFile would flush the
            // in-memory edits over the file before rereading it. The finally block restores the
            // setting even if loading throws.
            Boolean autoSave = GetAutoSave();
            SetAutoSave(false);
            try
            {
                LoadFile(_filePath);
            }
            finally
            {
                SetAutoSave(autoSave);
            }
            return true;
        }
        return false;
    }

    public XmlNodeWrapper GetRoot()
    {
        return new XmlNodeWrapper(_xmlDocument.DocumentElement);
    }

    private String _filePath = null;
    private String _normalDocumentValues = "<fonts><font face=\"\"><glyph unicode=\"A\" horiz-adv-x=\"0\"><desc>Invalid Glyph</desc></glyph></font></fonts>";
    private XmlDocument _xmlDocument;
}
